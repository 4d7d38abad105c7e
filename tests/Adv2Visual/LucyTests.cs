/*
 * Tests the Lucy image layers on a world built by VisualRig. Coroutines such as CoLoad, CoFade,
 * CoRestore and CoCacheLoad are driven to completion through Run, which fails with the world's
 * error log as its message. Effects that unfold over frames (fades, tweens, emotes, blinking,
 * scrolling) are stepped with UnityHost and checked part-way and at the end. In these tables,
 * BU_KON_DEF_00NML shows as file BU_001, names ending in _OFF clear a layer, and an unknown name
 * leaves the layer as it was.
 */
using System.Collections;
using Qualalin.Game;
using Qualalin.Tests.Adv2;
using Qualalin.Util;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Qualalin.Tests.Adv2Visual
{
    /// <summary>The Lucy layers on the game object as the Main scene holds them, with looks from texture CPKs.</summary>
    public class LucyTests : HostTest
    {
        readonly ScenarioWorld w;
        readonly Lucy lucy;

        public LucyTests()
        {
            w = VisualRig.Build();
            lucy = w.Game.lucy;
        }

        /// <summary>
        /// The collected log is passed as the assertion message, so a failing routine reports the
        /// errors logged while it ran.
        /// </summary>
        void Run(IEnumerator routine) { Assert.True(VisualRig.Run(lucy, routine), w.Log.ToString()); }
        /// <summary>
        /// Each layer is found as a child named after its Lucy.Type, which holds an "img" child.
        /// </summary>
        RawImage Img(string layer) { return lucy.transform.Find(layer + "/img").GetComponent<RawImage>(); }

        void Show(Lucy.Type type, string look)
        {
            // Loads the look, then fades with duration 0, so the new look is in place before the
            // next step.
            Run(lucy.CoLoad(type, look));
            Run(lucy.CoFade(0f));
        }

        [Fact]
        public void LoadedLookFadesInOnItsLayer()
        {
            Run(lucy.CoLoad(Lucy.Type.BACK, "BG_001"));
            var img = Img("BACK");
            Assert.False(img.gameObject.activeSelf);

            // Started without Run so the fade can be inspected mid-way: after 4 frames of a 0.25
            // fade, the alpha should be strictly between its ends.
            lucy.StartCoroutine(lucy.CoFade(0.25f));
            UnityHost.RunFrames(4);
            Assert.True(lucy.IsFading);
            Assert.InRange(img.GetComponent<CanvasGroup>().alpha, 0.05f, 0.95f);
            Assert.True(UnityHost.RunUntil(() => !lucy.IsFading, 60));

            Assert.True(img.gameObject.activeSelf);
            Assert.Equal(1f, img.GetComponent<CanvasGroup>().alpha);
            Assert.Equal("BG_001", img.texture.name);
            // The rig's BG_001 texture is 4x2.
            Assert.Equal(new Vector2Int(4, 2), new Vector2Int(img.texture.width, img.texture.height));
            Assert.Equal("BG_001", lucy.GetFileName(Lucy.Type.BACK));
            Assert.Equal("", w.Log.ToString());
        }

        [Fact]
        public void TintAndTweensReachTheirValues()
        {
            Show(Lucy.Type.BUST, "BU_KON_DEF_00NML");
            var pp = Img("BUST").GetComponent<PatiPaku>();
            Assert.Equal("BU_001", lucy.GetFileName(Lucy.Type.BUST));

            lucy.SetRgbColor(Lucy.Type.BUST, true, "RgbColor.Blue", 0.5f);
            Assert.Equal(RgbColor.Type.Blue, pp.RgbColorType);
            // Blue sets _CalcType 2 with the given degree 0.5. Nega then sets _CalcType 1, and the
            // 2 passed in ends up as a degree of 1.
            Assert.Equal(2f, pp.rawimg.material.GetFloat("_CalcType"));
            Assert.Equal(0.5f, pp.rawimg.material.GetFloat("_ColorDeg"));
            lucy.SetRgbColor(Lucy.Type.BUST, true, "Nega", 2f);
            Assert.Equal(1f, pp.rawimg.material.GetFloat("_CalcType"));
            Assert.Equal(1f, pp.rawimg.material.GetFloat("_ColorDeg"));

            var color = new Color(1f, 0.25f, 0.5f, 0.75f);
            lucy.DOTweenImageRGBA(Lucy.Type.BUST, color, 0.2f);
            lucy.DOTweenInfoAnchorPos(Lucy.Type.BUST, new Vector2(120f, -40f), 0.2f, false);
            UnityHost.RunFrames(4);
            // After 4 of about 20 frames, the position is between start and target; after 16 more,
            // it is exactly (120, -40).
            Assert.InRange(lucy.GetInfoAnchorPos(Lucy.Type.BUST).x, 1f, 119f);
            UnityHost.RunFrames(16);
            Assert.Equal(new Vector2(120f, -40f), lucy.GetInfoAnchorPos(Lucy.Type.BUST));
            foreach (var c in new[] { lucy.GetImageRGBA(Lucy.Type.BUST), pp.rawimg.color })
            {
                // The colour is compared channel by channel with a tolerance of 1e-6, both on
                // Lucy's value and on the raw image.
                Assert.Equal(color.r, c.r, 1e-6);
                Assert.Equal(color.g, c.g, 1e-6);
                Assert.Equal(color.b, c.b, 1e-6);
                Assert.Equal(color.a, c.a, 1e-6);
            }
        }

        [Fact]
        public void SaveThenRestoreBringsTheLayersBack()
        {
            Show(Lucy.Type.BACK, "BG_002");
            Show(Lucy.Type.BUST, "BU_KON_DEF_00NML");
            lucy.SetPati(Lucy.Type.BUST, "Anim.Stat.CLOSED");
            lucy.SetRgbColor(Lucy.Type.BACK, false, "Sepia", 0.75f);
            lucy.SetSaidType("1");
            // Save writes the layer state into gbal.lucy, which Initialize(true) below does not
            // clear. That copy is what lets the restore bring back the blink state, the sepia tint
            // and the said type.
            lucy.Save();
            var lg = w.Game.gbal.lucy;
            Assert.Equal(PatiPaku.Anim.Stat.CLOSED, lg.GetPati(Lucy.Type.BUST));
            Assert.Equal(RgbColor.Type.Sepia, lg.GetRgbColorType(Lucy.Type.BACK));

            lucy.Initialize(true);
            Assert.Equal("", lucy.GetFileName(Lucy.Type.BUST));
            Assert.Equal(PatiPaku.Anim.Stat.PLAY, lucy.PatiStat(Lucy.Type.BUST));

            // Indexed by Lucy.Type; the layers not set here stay null.
            var ids = new string[9];
            ids[(int)Lucy.Type.BACK] = "BG_002";
            ids[(int)Lucy.Type.BUST] = "BU_KON_DEF_00NML";
            ids[(int)Lucy.Type.FACE] = "FC_OFF";
            Run(lucy.CoRestore(ids));
            UnityHost.Frame();
            Assert.Equal("BG_002", lucy.GetFileName(Lucy.Type.BACK));
            Assert.Equal("BU_001", lucy.GetFileName(Lucy.Type.BUST));
            Assert.True(Img("BACK").gameObject.activeSelf && Img("BUST").gameObject.activeSelf);
            Assert.False(Img("FACE").gameObject.activeSelf);
            Assert.Equal(PatiPaku.Anim.Stat.CLOSED, lucy.PatiStat(Lucy.Type.BUST));
            var back = Img("BACK").GetComponent<PatiPaku>();
            Assert.Equal(RgbColor.Type.Sepia, back.RgbColorType);
            Assert.Equal(0.75f, back.rawimg.material.GetFloat("_ColorDeg"));
            // The "1" passed to SetSaidType reads back as the integer 1.
            Assert.Equal(1, lucy.GetSaidType());
        }

        [Fact]
        public void HiddenAndUnknownLooksChangeOnlyWhatTheyShould()
        {
            Show(Lucy.Type.BACK, "BG_001");
            Show(Lucy.Type.BUST, "BU_KON_DEF_00NML");

            // An unknown look keeps the previous file and leaves the layer visible.
            Show(Lucy.Type.BUST, "BU_NOT_IN_TABLE");
            Assert.Equal("BU_001", lucy.GetFileName(Lucy.Type.BUST));
            Assert.True(Img("BUST").gameObject.activeSelf);

            Show(Lucy.Type.BUST, "BU_OFF");
            Assert.Equal("", lucy.GetFileName(Lucy.Type.BUST));
            Assert.False(Img("BUST").gameObject.activeSelf);
        }

        [Fact]
        public void EmoteSwapsTheLookTailAndRecordsIt()
        {
            Show(Lucy.Type.BUST, "BU_KON_DEF_00NML");
            // The emote replaces the look's tail _00NML with _01SMI. The result, BU_KON_DEF_01SMI,
            // maps to BU_002 and is recorded in scriptCmd.
            lucy.EmoteSet(Lucy.Type.BUST, "_01SMI");
            lucy.EmoteRun();
            Assert.False(lucy.EmoteFinish());
            Assert.True(UnityHost.RunUntil(() => lucy.EmoteFinish(), 120));
            Assert.Equal("BU_002", lucy.GetFileName(Lucy.Type.BUST));
            Assert.Equal("BU_KON_DEF_01SMI", w.Game.gbal.adv2.scriptCmd.GetLcyCmdSame(Lucy.Type.BUST));
            Assert.True(lucy.GetLucyTypeByCid("ID_KON", out Lucy.Type type, true));
            Assert.Equal(Lucy.Type.BUST, type);
        }

        [Fact]
        public void EyesCloseThroughTheCloseTableAndScrollReachesTheEdge()
        {
            Show(Lucy.Type.BUST, "BU_KON_DEF_00NML");
            var pp = Img("BUST").GetComponent<PatiPaku>();
            // CLOSE runs first, and after further frames the state settles at CLOSED.
            lucy.SetPati(Lucy.Type.BUST, "CLOSE");
            UnityHost.RunFrames(2);
            Assert.Equal(PatiPaku.Anim.Stat.CLOSE, pp.GetPatiStat());
            UnityHost.RunFrames(10);
            Assert.Equal(PatiPaku.Anim.Stat.CLOSED, pp.GetPatiStat());

            Show(Lucy.Type.BACK, "BG_001");
            // Scrolling right ends at ratio x = 1, while y stays at 0.5.
            lucy.SetScroll(Lucy.Type.BACK, "ScrollDir.Right", 0.2f);
            Assert.False(lucy.ScrollIsEnd(Lucy.Type.BACK));
            Assert.True(UnityHost.RunUntil(() => lucy.ScrollIsEnd(Lucy.Type.BACK), 30));
            lucy.Save();
            var ratio = new LucyInfo.ScrollRatio();
            w.Game.gbal.lucy.GetScrollRatio(ref ratio);
            Assert.Equal(1f, ratio.x);
            Assert.Equal(0.5f, ratio.y);
        }

        [Fact]
        public void CacheEvictsTheLeastRecentOfATypeAndFreesItAfterTheFade()
        {
            Run(lucy.CoCacheLoad("MG_A"));
            Run(lucy.CoCacheLoad("MG_B"));
            var a = lucy.CacheGetTexture("MG_A");
            var b = lucy.CacheGetTexture("MG_B");
            // Loading A again makes it the most recent, so loading C evicts B. B's texture
            // survives until the next fade, and the test checks it with Unity's overloaded ==,
            // under which a destroyed object compares equal to null.
            Run(lucy.CoCacheLoad("MG_A"));
            Run(lucy.CoCacheLoad("MG_C"));
            Assert.Same(a, lucy.CacheGetTexture("MG_A"));
            Assert.Null(lucy.CacheGetTexture("MG_B"));
            Assert.NotNull(lucy.CacheGetTexture("MG_C"));
            Assert.True(b != null);
            Run(lucy.CoFade(0f));
            UnityHost.Frame();
            Assert.True(b == null);
            Assert.True(a != null);
        }

        [Fact]
        public void AlbumFollowsTheBackgroundScrollWhileShown()
        {
            // The album is built inactive, its private fields set by name, and then attached to
            // Lucy's private album field.
            var go = ScenarioWorld.Node("Album", lucy.gameObject);
            go.SetActive(false);
            var album = go.AddComponent<LucyAlbum>();
            var scroll = ScenarioWorld.Node("Scroll", go, typeof(ScrollRect)).GetComponent<ScrollRect>();
            var content = ScenarioWorld.Node("Content", scroll.gameObject, typeof(RectTransform)).GetComponent<RectTransform>();
            var image = ScenarioWorld.Node("Image", content.gameObject, typeof(RectTransform)).GetComponent<RectTransform>();
            ScenarioWorld.Set(album, "scrollRect", scroll);
            ScenarioWorld.Set(album, "contentRect", content);
            ScenarioWorld.Set(album, "rawImageRects", new System.Collections.Generic.List<RectTransform> { image });
            ScenarioWorld.Set(album, "helpMinorObjs", new System.Collections.Generic.List<GameObject>());
            album.bgWidth = 1920f;
            album.bgHeight = 1080f;
            ScenarioWorld.Set(lucy, "album", album);

            lucy.BgAlbumOnEnable();
            Show(Lucy.Type.BACK, "EG_TALL");
            // For EG_TALL, the content is 2160 high, twice the 1080 bgHeight, and vertical
            // scrolling is enabled. Going back to BG_001 restores 1080 and turns it off.
            Assert.Equal(2160f, content.sizeDelta.y);
            Assert.True(scroll.vertical);
            Assert.Equal(new Vector2(1920f, 2160f), image.sizeDelta);

            Show(Lucy.Type.BACK, "BG_001");
            Assert.Equal(1080f, content.sizeDelta.y);
            Assert.False(scroll.vertical);
        }
}
}
