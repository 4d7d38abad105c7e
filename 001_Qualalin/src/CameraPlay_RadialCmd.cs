public class CameraPlay_RadialCmd : CameraPlay_Radial
{
    protected override System.Action ClearSwitch => () => CameraPlay.RadialCmd_Switch = false;
}
