public class CameraPlay_BlurCmd : CameraPlay_Blur
{
    public float distortion = 5f;
    protected override System.Action ClearSwitch => () => CameraPlay.BlurCmd_Switch = false;
}
