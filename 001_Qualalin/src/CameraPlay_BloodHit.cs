using UnityEngine;

public class CameraPlay_BloodHit : CameraPlay_EffectBase
{
    public float Distortion = 1f;
    public Color color = Color.red;
    public float RndTex = -1f;
    // RndTex 0..6 picks one of the seven blood images; below 0 picks one at random.
    protected override string TextureName => "CameraPlay_Blood_Anm" + (RndTex < 0f ? Random.Range(1, 8) : (int)RndTex + 1);
}
