public class CameraPlay_BlackWhite : CameraPlay_EffectBase
{
    protected override System.Action ClearSwitch => () => CameraPlay.BlackWhite_Switch = false;
}
