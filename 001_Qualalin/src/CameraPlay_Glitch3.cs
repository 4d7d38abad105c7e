public class CameraPlay_Glitch3 : CameraPlay_EffectBase
{
    protected override string TextureName => "CameraPlay_Glitch3_Anm";
}
