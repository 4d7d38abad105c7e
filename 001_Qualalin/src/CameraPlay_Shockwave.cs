public class CameraPlay_Shockwave : CameraPlay_EffectBase
{
    public float PosX = 0.5f;
    public float PosY = 0.5f;
    public float Size = 1f;
    protected override string TextureName => "CameraPlay_ShockWave_Anm";
}
