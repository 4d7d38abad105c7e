public class CameraPlay_Pitch : CameraPlay_EffectBase
{
    public float PosX = 0.5f;
    public float PosY = 0.5f;
    public float Distortion = 1f;
}
