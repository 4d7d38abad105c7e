public class CameraPlay_MangaFlashCmd : CameraPlay_MangaFlash
{
    protected override System.Action ClearSwitch => () => CameraPlay.MangaFlashCmd_Switch = false;
}
