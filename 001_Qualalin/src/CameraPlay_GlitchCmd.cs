public class CameraPlay_GlitchCmd : CameraPlay_Glitch
{
    public float Power = 5f;
    protected override System.Action ClearSwitch => () => CameraPlay.GlitchCmd_Switch = false;
}
