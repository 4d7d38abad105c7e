public class CameraPlay_NoiseCmd : CameraPlay_Noise
{
    public float Alpha = 0.5f;
    protected override System.Action ClearSwitch => () => CameraPlay.NoiseCmd_Switch = false;
}
