public class CameraPlay_FlyVision : CameraPlay_EffectBase
{
    public float Zoom = 0.2f;
    public float Distortion = 1f;
    protected override System.Action ClearSwitch => () => CameraPlay.FlyVision_Switch = false;
    protected override string TextureName => "CameraPlay_FlyVisionFX1";
}
