public class CameraPlay_FishEye : CameraPlay_EffectBase
{
    public float PosX = 0.5f;
    public float PosY = 0.5f;
    public float Distortion = 1f;
}
