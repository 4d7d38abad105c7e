using UnityEngine;

public class CameraPlay_Fade : CameraPlay_EffectBase
{
    public Color ColorFade = Color.black;
    protected override System.Action ClearSwitch => () => CameraPlay.Fade_Switch = false;
}
