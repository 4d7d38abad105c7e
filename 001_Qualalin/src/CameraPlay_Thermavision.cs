public class CameraPlay_Thermavision : CameraPlay_EffectBase
{
    protected override System.Action ClearSwitch => () => CameraPlay.Thermavision_Switch = false;
}
