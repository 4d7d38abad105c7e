public class CameraPlay_ChromaticalCmd : CameraPlay_Chromatical
{
    protected override System.Action ClearSwitch => () => CameraPlay.ChromaticalCmd_Switch = false;
}
