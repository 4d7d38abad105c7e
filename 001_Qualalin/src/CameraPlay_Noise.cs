public class CameraPlay_Noise : CameraPlay_EffectBase
{
    protected override string TextureName => "CameraPlay_Noise";
}
