using UnityEngine;

public class CameraPlay_MangaFlash : CameraPlay_EffectBase
{
    public float PosX = 0.5f;
    public float PosY = 0.5f;
    public int Speed = 5;
    public Color Color = Color.white;
}
