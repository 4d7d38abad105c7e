using UnityEngine;

public class CameraPlay_XRay : CameraPlay_EffectBase
{
    public float PosX = 0.5f;
    public float PosY = 0.5f;
    public int Speed = 5;
    public Color Color = Color.white;
    public int Number = 16;
}
