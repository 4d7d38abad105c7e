public class CameraPlay_ShakeCmd : CameraPlay_Shake
{
    protected override System.Action ClearSwitch => () => CameraPlay.ShakeCmd_Switch = false;
}
