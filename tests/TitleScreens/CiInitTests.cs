/*
 * Drives Process from Init to Ci and back, with the managers built from ScreenWorld templates. The
 * first Init pass starts a new game and moves to the initial check. The logo screen then steps
 * through an image, a movie and a warning before returning to Init, which now picks the download
 * check. Progress is read from the log, from private CiMgr fields and from Process's mode fields.
 */
using System.Collections.Generic;
using Qualalin.Ci;
using Qualalin.Game;
using Qualalin.Init;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Qualalin.Tests.TitleScreens.ScreenWorld;

namespace Qualalin.Tests.TitleScreens
{
    public class CiInitTests : HostTest
    {
        [Fact]
        public void InitStartsANewGameThenTheLogosRunAndInitPicksTheDownloadCheck()
        {
            Boot();
            Template<InitMgrBase>(Process.Mode.Init);
            var ci = Template<CiMgr>(Process.Mode.Ci);
            var blank = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            var sprites = new List<Sprite> { blank, blank, blank };
            Set(ci, "logoImg", Node<Image>("Logo", ci));
            Set(ci, "movieScreenImageObj", Node("MovieScreen", ci));
            Set(ci, "logoDataLists", new List<CiData>
            {
                new CiData { type = CiData.Type.Image, sprites = sprites },
                new CiData { type = CiData.Type.Movie, movies = new List<string> { "ci_logo", "", "" } },
                new CiData { type = CiData.Type.WarningImage, sprites = sprites },
            });
            Set(ci, "joyconName", "CiMgr");
            // nextMode Init sends the logo screen back to Init once the logos end.
            Set(ci, "nextMode", Process.Mode.Init);

            // Init: a new game (the note back to its default name), then a transit to InitialCheck, which has no manager.
            QGame.gbal.note.lname = "X";
            Proc.Transit(Process.Mode.Init);
            // The transit target shows only as the mgr/initialcheck asset-bundle load in the log.
            Assert.True(Until(() => Log.ToString().Contains("CoLoadAssetBundle(mgr/initialcheck") && !Proc.isTransit));
            Assert.NotEqual("X", QGame.gbal.note.lname);
            Assert.Equal(Process.Mode.Init, Process.thisMode);
            Assert.Null(GameObject.Find("InitMgr"));
            // ciMgrCalled is false in the first Init pass and true once Ci runs. The second Init
            // pass then loads the download check.
            Assert.False(QGame.ciMgrCalled);

            // Logos: the image waits for a key, the movie (no file) ends at once, the warning stays 3 seconds.
            Proc.Transit(Process.Mode.Ci);
            Assert.True(Until(() => Process.thisMode == Process.Mode.Ci && GameObject.Find("CiMgr") != null));
            var live = GameObject.Find("CiMgr").GetComponent<CiMgr>();
            Assert.True(QGame.ciMgrCalled);
            Assert.True(Until(() => Get<string>(live, "runmode") == "run" && Get<int>(live, "logoDispCnt") == 0, 300));
            UnityHost.RunFrames(30);
            // Thirty frames with no key leave logoDispCnt at 0, so the image logo is still waiting
            // for input.
            Assert.Equal(0, Get<int>(live, "logoDispCnt"));
            Press(KeyCode.Return);
            // After Return the count reaches 2 because the movie ends right away, which leaves the
            // warning showing.
            Assert.True(Until(() => Get<int>(live, "logoDispCnt") == 2, 120));
            int frames = 0;
            Assert.True(Until(() => { frames++; return Process.lastMode == Process.Mode.Ci; }));
            // frames × FrameStep turns the counted frames into seconds. The range 3.5 to 6 leaves
            // a margin above the 3-second warning.
            Assert.InRange(frames * UnityHost.FrameStep, 3.5f, 6f);

            // Back in Init, which now goes to the download check.
            Assert.True(Until(() => Log.ToString().Contains("CoLoadAssetBundle(mgr/downloadcheck") && !Proc.isTransit));
            Assert.Equal(Process.Mode.Init, Process.thisMode);
            Assert.Null(GameObject.Find("CiMgr"));
        }
    }
}
