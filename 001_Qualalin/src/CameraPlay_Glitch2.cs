public class CameraPlay_Glitch2 : CameraPlay_EffectBase
{
    protected override string TextureName => "CameraPlay_Glitch2_Anm";
}
