public class CameraPlay_Infrared : CameraPlay_EffectBase
{
    protected override System.Action ClearSwitch => () => CameraPlay.Infrared_Switch = false;
}
