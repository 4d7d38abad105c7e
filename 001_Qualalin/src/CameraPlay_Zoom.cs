public class CameraPlay_Zoom : CameraPlay_EffectBase
{
    public float PosX = 0.5f;
    public float PosY = 0.5f;
    public float Zoom = 1f;
}
