public class CameraPlay_Pixel : CameraPlay_EffectBase
{
    public float PixelSize = 4f;
    protected override System.Action ClearSwitch => () => CameraPlay.Pixel_Switch = false;
}
