public class CameraPlay_NightVision : CameraPlay_EffectBase
{
    // Same order as CameraPlay.NightVision_Preset, which NightVision_ON casts by value.
    public enum NightVision_Preset
    {
        Night_Vision_FX, Night_Vision_Classic, Night_Vision_Full, Night_Vision_Dark, Night_Vision_Sharp,
        Night_Vision_BlueSky, Night_Vision_Low_Light, Night_Vision_Pinky, Night_Vision_RedBurn, Night_Vision_PurpleShadow
    }

    public NightVision_Preset Preset;
    protected override System.Action ClearSwitch => () => CameraPlay.NightVision_Switch = false;
}
