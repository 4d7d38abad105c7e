public class CameraPlay_Glitch : CameraPlay_EffectBase
{
}
