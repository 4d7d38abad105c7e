using UnityEngine;

public class CameraPlay_RainDrop : CameraPlay_EffectBase
{
    public float Zoom = 0.2f;
    public float Distortion = 1f;
    protected override System.Action ClearSwitch => () => CameraPlay.RainDrop_Switch = false;
    protected override string TextureName => Random.value < 0.5f ? "CameraPlay_Watersrop_Anm" : "CameraPlay_Waterdrop_Anm2";
}
