using UnityEngine;

public class CameraPlay_FlashLight : CameraPlay_EffectBase
{
    public Color _ColorFade = Color.white;
}
