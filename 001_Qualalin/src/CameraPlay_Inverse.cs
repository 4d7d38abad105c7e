public class CameraPlay_Inverse : CameraPlay_EffectBase
{
    protected override System.Action ClearSwitch => () => CameraPlay.Inverse_Switch = false;
}
