/*
 * Tests CameraPlaySystem on a bare camera tagged MainCamera. Each test starts effects through Play
 * with a command name and duration strings, runs frames, and checks the state GetState reports and
 * which effect components sit on the camera. Covered here: blur moving through Busy, Idle and
 * Exit; the MsgSkip, IsRestore and SceneSkip flags; one-shot effects that return id 0; identifier
 * lookup; and DeleteState.
 */
using Qualalin.Game;
using UnityEngine;
using Xunit;

namespace Qualalin.Tests.Adv2Visual
{
    /// <summary>Camera effects through CameraPlaySystem.Play, on a "Main Camera" as the Main scene has it.</summary>
    public class CameraPlayTests : HostTest
    {
        readonly CameraPlaySystem sys;
        readonly GameObject cam;

        public CameraPlayTests()
        {
            cam = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
            sys = new GameObject("CameraPlaySystem").AddComponent<CameraPlaySystem>();
            VisualRig.CameraResources(sys);
            sys.SetCurrentCamera(null);
        }

        /// <summary>
        /// Asserts that the id is still known, so calling it for a deleted id fails the test
        /// instead of returning a value.
        /// </summary>
        int State(uint id) { Assert.True(sys.GetState(id, out int s)); return s; }

        [Fact]
        public void BlurOnIsBusyThenIdleAndTurnOffExitsAndRemovesIt()
        {
            uint id = 0;
            // Command names appear in these tests both with and without the "Type." prefix.
            Assert.True(sys.Play(new[] { "Type.Blur_ON", "0.5" }, ref id, true));
            Assert.NotEqual(0u, id);
            UnityHost.RunFrames(2);
            Assert.Equal((int)CameraPlaySystem.State.Busy, State(id));
            Assert.Equal(Shader.Find("CameraPlay/Blur"), cam.GetComponent<CameraPlay_BlurCmd>().SCShader);
            UnityHost.RunFrames(35);
            Assert.Equal((int)CameraPlaySystem.State.Idle, State(id));

            uint off = 0;
            sys.Play(new[] { "Blur_OFF", "0.25" }, ref off, true);
            // Turning an effect off reuses the id of the effect that turned it on.
            Assert.Equal(id, off);
            UnityHost.RunFrames(2);
            Assert.Equal((int)CameraPlaySystem.State.Busy, State(id));
            UnityHost.RunFrames(20);
            Assert.Equal((int)CameraPlaySystem.State.Exit, State(id));
            Assert.True(cam.GetComponent<CameraPlay_BlurCmd>() == null);
            Assert.False(CameraPlay.BlurCmd_Switch);
        }

        [Fact]
        public void SkipsRestoreAndOneShots()
        {
            uint id = 0;
            sys.MsgSkip = true;
            sys.Play(new[] { "Blur_ON", "1.0f" }, ref id, true);
            UnityHost.RunFrames(36);
            Assert.Equal((int)CameraPlaySystem.State.Idle, State(id));

            uint rid = 0;
            sys.MsgSkip = false;
            sys.IsRestore = true;
            sys.Play(new[] { "Chromatical_ON", "5" }, ref rid, true);
            UnityHost.RunFrames(2);
            Assert.Equal((int)CameraPlaySystem.State.Idle, State(rid));

            // sid and oid start at 7, so the test can see Play set them back to 0.
            uint sid = 7;
            sys.IsRestore = false;
            sys.SceneSkip = true;
            Assert.True(sys.Play(new[] { "Noise_ON", "1" }, ref sid, true));
            Assert.Equal(0u, sid);
            Assert.True(cam.GetComponent<CameraPlay_NoiseCmd>() == null);

            uint oid = 7;
            sys.SceneSkip = false;
            sys.Play(new[] { "Type.Hit", "0.25" }, ref oid, true);
            Assert.Equal(0u, oid);
            Assert.True(cam.GetComponent<CameraPlay_Hit>() != null);
            UnityHost.RunFrames(20);
            Assert.True(cam.GetComponent<CameraPlay_Hit>() == null);
            // An unknown command name makes Play return false.
            Assert.False(sys.Play(new[] { "Type.Unknown" }, ref oid, true));
        }

        [Fact]
        public void WaitLooksUpTheEffectAndCleanupDropsOnlyExited()
        {
            uint blur = 0, chroma = 0;
            sys.Play(new[] { "Blur_ON", "0.1" }, ref blur, true);
            sys.Play(new[] { "Chromatical_ON", "0.1" }, ref chroma, true);
            Assert.NotEqual(blur, chroma);
            UnityHost.RunFrames(10);
            Assert.True(sys.GetIdentifier("Type.Blur_OFF", out uint found));
            Assert.Equal(blur, found);
            sys.Play(new[] { "Blur_OFF", "0.1" }, ref found, true);
            UnityHost.RunFrames(10);
            Assert.Equal((int)CameraPlaySystem.State.Exit, State(blur));

            // After cleanup, the exited blur is gone while the still idle chromatical entry
            // remains, and the Blur name no longer resolves to an id.
            sys.DeleteState();
            Assert.False(sys.GetState(blur, out _));
            Assert.Equal((int)CameraPlaySystem.State.Idle, State(chroma));
            Assert.False(sys.GetIdentifier("Blur_ON", out _));
        }
}
}
