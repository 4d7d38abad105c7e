using UnityEngine;

public class CameraPlay_Hit : CameraPlay_EffectBase
{
    public Color HitColor = Color.red;
}
