using UnityEngine;

public class CameraPlay_BulletHole : CameraPlay_EffectBase
{
    public float PosX = 0.5f;
    public float PosY = 0.5f;
    public float Distortion = 1f;
    protected override string TextureName => Random.value < 0.5f ? "CameraPlay_BulletHole_Anm" : "CameraPlay_BulletHole_Anm2";
}
