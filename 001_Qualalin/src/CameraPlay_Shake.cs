public class CameraPlay_Shake : CameraPlay_EffectBase
{
    public float Speed = 15f;
    public float Size = 2f;
}
