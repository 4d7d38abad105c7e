using UnityEngine;

public class CameraPlay_Colored : CameraPlay_EffectBase
{
    public Color Colored = Color.red;
    protected override System.Action ClearSwitch => () => CameraPlay.Colored_Switch = false;
}
