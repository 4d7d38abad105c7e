public class CameraPlay_Radial : CameraPlay_EffectBase
{
    public float MovX = 0.5f;
    public float MovY = 0.5f;
    public float Size = 1f;
}
