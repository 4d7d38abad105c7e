public class CameraPlay_Blur : CameraPlay_EffectBase
{
}
