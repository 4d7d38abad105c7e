/*
 * Builds a scene with a tagged main camera, a second UI camera, the camera-effect system and the
 * TestCameraPlay debug panel. It then presses the panel's GUI buttons and checks which camera
 * receives each effect component.
 */
using UnityEngine;
using Qualalin.Game;
using Xunit;

namespace Qualalin.Tests.DebugUi
{
    public class CameraTestTests : HostTest
    {
        [Fact]
        public void ButtonsStartTheirEffectsOnTheChosenCamera()
        {
            // These statics persist across tests, so they are reset before the scene is built.
            CameraPlay.CurrentCamera = null;
            CameraPlay.Drunk_Switch = false;
            Camera main = null, ui = null;
            Rig.Scene(() =>
            {
                main = new GameObject("Main Camera", typeof(Camera)).GetComponent<Camera>();
                main.tag = "MainCamera";
                ui = new GameObject("MyUiCamera", typeof(Camera)).GetComponent<Camera>();
                Rig.Make<CameraPlaySystem>("CameraPlaySystem");
                Rig.Set(Rig.Make<TestCameraPlay.TestCameraPlay>("TestCameraPlay"), "myuiCamera", ui);
            });
            UnityHost.RunFrames(2);

            UnityHost.ClickGuiButton("Glitch");
            UnityHost.RunFrames(2);
            Assert.True(main.GetComponent<CameraPlay_Glitch>().flashy > 0f);

            // The label's second line picks the camera, so this effect lands on the UI camera
            // only.
            UnityHost.ClickGuiButton("DropWater\nMyUi Camera");
            UnityHost.RunFrames(1);
            Assert.NotNull(ui.GetComponent<CameraPlay_DropWater>());
            Assert.Null(main.GetComponent<CameraPlay_DropWater>());

            // A preset button turns the effect on; any preset button then turns it off again.
            UnityHost.ClickGuiButton("DropWater\nMain Camera");
            UnityHost.ClickGuiButton("Drunk_ON\nDrunk_Vodka");
            UnityHost.RunFrames(1);
            Assert.NotNull(main.GetComponent<CameraPlay_DropWater>());
            Assert.True(CameraPlay.Drunk_Switch);
            var drunk = main.GetComponent<CameraPlay_Drunk>();
            Assert.NotNull(drunk);
            UnityHost.ClickGuiButton("Drunk_ON\nDefault");
            UnityHost.RunFrames(1);
            // The component captured after the first preset is the same one the second preset
            // flags off.
            Assert.True(drunk.CamTurnOff);
        }
    }
}
