public class CameraPlay_SniperScope : CameraPlay_EffectBase
{
    protected override System.Action ClearSwitch => () => CameraPlay.SniperScope_Switch = false;
}
