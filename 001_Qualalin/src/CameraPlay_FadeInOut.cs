using UnityEngine;

public class CameraPlay_FadeInOut : CameraPlay_EffectBase
{
    public Color ColorFade = Color.black;
}
