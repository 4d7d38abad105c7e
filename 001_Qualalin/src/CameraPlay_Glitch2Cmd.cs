public class CameraPlay_Glitch2Cmd : CameraPlay_Glitch2
{
    protected override System.Action ClearSwitch => () => CameraPlay.Glitch2Cmd_Switch = false;
}
