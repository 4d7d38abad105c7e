/*
 * Checks the fade singleton by stepping frames and reading its private overlay image through
 * reflection, along with that image's material flags. One test covers a timed black-out and
 * black-in. Another covers the colour, image and mask variants, the snap when a fade starts from
 * the end it would reach, and the instant on and off forms. The last covers the variants that load
 * a registered scene when the fade finishes.
 */
using Qualalin.Util;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Qualalin.Tests.TitleScreens.ScreenWorld;
using static Qualalin.Tests.Platform.PlatformRig;

namespace Qualalin.Tests.Platform
{
    /// <summary>The fade overlay, its colour, image and mask forms, the instant forms and the scene-loading forms.</summary>
    public class FadeTests : HostTest
    {
        static Fade F { get { return Fade.Instance; } }
        /// <summary>
        /// Get reads the private fadeImg field; its Range is 0 when clear and 1 when fully covered,
        /// as the asserts below show.
        /// </summary>
        static FadeAlphaImage Img { get { return Get<FadeAlphaImage>(F, "fadeImg"); } }
        /// <summary>
        /// Reads a float property from the overlay material; the flags checked below are 0 or 1.
        /// </summary>
        static float Mat(string name) { return Img.material.GetFloat(name); }

        [Fact]
        public void BlackOutCoversOverItsTimeAndCallsBackThenBlackInClears()
        {
            StartWorld();
            bool done = false;
            F.StartCoroutine(F.CoBlackOut(0.25f, () => done = true));
            UnityHost.RunFrames(8);
            // After 8 frames of a 0.25 second fade the overlay is partway, between 0.2 and 0.8,
            // and the callback has not run yet.
            Assert.True(F.IsFading && Img.enabled);
            Assert.InRange(Img.Range, 0.2f, 0.8f);
            Assert.False(done);
            Assert.True(Until(() => done, 30));
            Assert.Equal(1f, Img.Range);
            Assert.Equal(Color.black, Img.color);
            // The fade keeps its fading state while the screen stays covered; only an In clears
            // it.
            Assert.True(F.IsFading);

            Assert.True(Run(F.CoBlackIn(0.25f), 30));
            Assert.False(F.IsFading || Img.enabled);
            Assert.Equal(0f, Img.Range);
        }

        [Fact]
        public void ColourImageAndMaskFormsSetTheOverlayAndAFadeFromTheWrongEndSnaps()
        {
            StartWorld();
            var picture = new Texture2D(4, 4);
            var mask = new Texture2D(4, 4);

            // From clear, an In snaps to clear after one frame and still calls back.
            int frames = 0; bool done = false;
            F.StartCoroutine(F.CoWhiteIn(1f, () => done = true));
            while (!done && frames < 10) { UnityHost.Frame(); frames++; }
            // Starting from clear, WhiteIn finishes on the first frame with its callback instead
            // of taking its full second.
            Assert.Equal(1, frames);

            Assert.True(Run(F.CoWhiteOut(0.1f)));
            Assert.Equal(Color.white, Img.color);
            // From covered, an Out snaps too.
            frames = 0; done = false;
            F.StartCoroutine(F.CoBlackOut(1f, () => done = true));
            while (!done && frames < 10) { UnityHost.Frame(); frames++; }
            Assert.Equal(1, frames);
            // The snapped BlackOut keeps the white colour from the previous fade rather than
            // switching to black.
            Assert.Equal(Color.white, Img.color);
            // Back to clear, then the image Out draws the picture, unmasked.
            Assert.True(Run(F.CoImageIn(picture, 0.1f)));
            Assert.True(Run(F.CoImageOut(picture, 0.1f)));
            Assert.Equal(1f, Mat("_UseBase"));
            Assert.Equal(0f, Mat("_UseMask"));
            // The masked, reversed, colour-only In: mask on, reversed, alpha off; cleared back when it ends.
            var routine = F.CoBlackInC_R(mask, 0.1f);
            // These flags are read before the routine runs, so CoBlackInC_R sets the material as
            // soon as it is called.
            Assert.Equal(1f, Mat("_UseMask"));
            Assert.Equal(1f, Mat("_AlphaReverse"));
            Assert.Equal(0f, Mat("_UseAlpha"));
            Assert.Equal(Color.black, Img.color);
            Assert.True(Run(routine));
            // Once the routine ends, reverse is switched off and alpha back on.
            Assert.Equal((0f, 1f), (Mat("_AlphaReverse"), Mat("_UseAlpha")));
            // No mask texture: the masked form fades unmasked.
            Assert.True(Run(F.CoBlackOut((Texture)null, 0.1f)));
            Assert.Equal(0f, Mat("_UseMask"));

            // The instant forms act in the call.
            bool on = false;
            // BlackOff runs its callback within the call and hides the overlay at once.
            F.BlackOff(() => on = true);
            Assert.True(on && !F.IsFading && !Img.enabled);
            F.BlackOn();
            Assert.True(F.IsFading && Img.enabled && Img.Range == 1f);
        }

        [Fact]
        public void TheSceneFormsLoadTheirSceneWhenTheFadeEnds()
        {
            StartWorld();
            UnityHost.RegisterScene("Next", () => new GameObject("NextRoot"));
            UnityHost.RegisterScene("After", () => new GameObject("AfterRoot"));
            string first = SceneManager.GetActiveScene().name;
            F.StartCoroutine(F.CoBlackOut(0.1f, "Next"));
            UnityHost.RunFrames(2);
            Assert.Null(GameObject.Find("NextRoot"));
            Assert.True(Until(() => GameObject.Find("NextRoot") != null, 30));
            // The scene names shift: the previous active scene becomes preSceneName, and the
            // loaded one becomes nowSceneName.
            Assert.Equal((first, "Next"), (F.preSceneName, F.nowSceneName));
            // An Out that loads a scene still leaves the screen covered.
            Assert.True(F.IsFading);

            F.StartCoroutine(F.CoBlackIn("After"));
            Assert.True(Until(() => GameObject.Find("AfterRoot") != null, 60));
            Assert.Equal(("Next", "After"), (F.preSceneName, F.nowSceneName));
            Assert.False(F.IsFading);
        }
    }
}
