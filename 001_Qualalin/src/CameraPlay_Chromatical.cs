public class CameraPlay_Chromatical : CameraPlay_EffectBase
{
}
