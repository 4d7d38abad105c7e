public class CameraPlay_DropWater : CameraPlay_EffectBase
{
    public float PosX = 0.5f;
    public float PosY = 0.5f;
    public float Size = 1f;
}
