/*
 * Exercises the manual screen. Bundle writes a small file where the asset-bundle manager looks for
 * the manual bundle, registers it with the host as holding three page sprites and texts (the
 * second text empty), and installs a manifest that lists it with no dependencies. The first test
 * builds the page-scroll screen with four panels, opens it through the main-menu manual item,
 * walks the pages with keys and idle frames, and closes it. The second test builds a two-page view
 * on its own and calls its page methods directly to check both ends.
 */
using System.Collections.Generic;
using System.IO;
using Qualalin.AssetBundles;
using Qualalin.Common;
using Qualalin.Util;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Qualalin.Tests.TitleScreens.ScreenWorld;
using static Qualalin.Tests.MenuScreens.Rig;

namespace Qualalin.Tests.MenuScreens
{
    public class ManualTests : HostTest
    {
        /// <summary>The manual bundle (Data/Manual/Manual.unity3d, read as data/manual.unity3d) holding the test's page data:
        /// three pages, the second without text.</summary>
        static Sprite[] Bundle()
        {
            var sprites = new Sprite[3];
            // Three 1×1 sprites; the test later compares the panel images against these same
            // objects.
            for (int i = 0; i < 3; i++) sprites[i] = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            var datas = UnityHost.NewPrefab("ManualImageDatas", typeof(ScrollImageDatas)).GetComponent<ScrollImageDatas>();
            Set(datas, "sprtList", new List<Sprite>(sprites));
            // The empty second text is what hides panel 1's text panel.
            Set(datas, "textList", new List<string> { "Page one", "", "Page three" });
            var bytes = System.Text.Encoding.ASCII.GetBytes("manual bundle");
            // The path joins the streaming-assets root, the manager's bundle path and the
            // lower-case name under which the bundle is registered.
            string path = Application.streamingAssetsPath + AssetBundleManager.BUNDLE_PATH + "data/manual.unity3d";
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, bytes);
            // The same bytes are registered with the data object as the bundle's content.
            UnityHost.RegisterAssetBundle("data/manual.unity3d", bytes, datas.gameObject);
            // The manifest lists the bundle with an empty dependency array, and the manifest it
            // returns becomes the manager's master manifest below.
            AssetBundleManager.Instance.SetAssetBundleInfoList(UnityHost.NewAssetBundleManifest(
                new Dictionary<string, string[]> { { "data/manual.unity3d", new string[0] } }), out var master);
            Set(AssetBundleManager.Instance, "masterManifest", master);
            return sprites;
        }

        [Fact]
        public void ManualOpensOnPageOneTurnsWithTheTriggersAndTheTimerAndCloses()
        {
            ScreenPageScroll manual = null;
            ScreenScrollView view = null;
            var panels = new List<ScrollImagePanel>();
            World(m =>
            {
                var go = Node("Manual", m, typeof(CanvasGroup));
                // Stays inactive until the menu item opens it.
                go.SetActive(false);
                manual = go.AddComponent<ScreenPageScroll>();
                Set(manual, "canvasGrp", go.GetComponent<CanvasGroup>());
                Set(manual, "leftArrowAnim", Arrow(manual, "Left"));
                Set(manual, "rightArrowAnim", Arrow(manual, "Right"));
                // A fixed start, so the screen opens on page one.
                Set(manual, "startIsRandom", false);
                view = Node<ScreenScrollView>("View", manual);
                var content = Node("Content", view, typeof(RectTransform), typeof(ScreenScrollContents));
                view.content = (RectTransform)content.transform;
                var list = content.GetComponent<ScreenScrollContents>().listContents = new List<GameObject>();
                // Four panels for three pages; the extra panel is left inactive, as the asserts
                // below check.
                for (int i = 0; i < 4; i++)
                {
                    var panel = Node<ScrollImagePanel>("Panel" + i, content.GetComponent<ScreenScrollContents>());
                    Set(panel, "image", panel.gameObject.AddComponent<Image>());
                    Set(panel, "textPanelObj", Node("TextPanel", panel));
                    Set(panel, "text", Text(panel, "Text"));
                    panels.Add(panel);
                    list.Add(panel.gameObject);
                }
                Set(manual, "screenScrollView", view);
                Set(manual, "scrollContensTransform", content.transform);
                Set(m, "manual", manual);
            });
            var sprites = Bundle();
            var item = Node<MainMenuItemManual>("ItemManual", Menu);
            var menuUi = Get<MainMenuUi>(Menu, "mainMenuUi");
            Set(item, "mainMenuUi", menuUi);
            // Cleared so that the wait after closing can see the menu item set it back.
            menuUi.ReSelect = false;

            item.StartCoroutine(item.CoRun());
            // Waits until the screen has started and its canvas group has fully faded in.
            Assert.True(Until(() => manual.Started && manual.GetComponent<CanvasGroup>().alpha == 1f), Log.ToString());
            Assert.Equal(sprites[0], Get<Image>(panels[0], "image").sprite);
            Assert.Equal("Page one", Get<Text>(panels[0], "text").text);
            Assert.False(Get<GameObject>(panels[1], "textPanelObj").activeSelf);
            Assert.False(panels[3].gameObject.activeSelf);
            // Reads the view's current page index.
            int Page() => Get<int>(view, "pageIndex");
            Assert.Equal(0, Page());
            var left = Get<ArrowAnim>(manual, "leftArrowAnim").gameObject;
            Assert.False(left.activeSelf);

            // Without looping, the first page does not turn back; RB turns forward; ten idle seconds turn again.
            Press(KeyCode.PageUp);
            Assert.Equal(0, Page());
            // PageDown turns forward and shows the left arrow.
            Press(KeyCode.PageDown);
            Assert.Equal(1, Page());
            Assert.True(left.activeSelf);
            // 540 idle frames do not turn the page yet; the next wait allows up to 120 more
            // frames, which brackets the idle timer.
            UnityHost.RunFrames(540);
            Assert.Equal(1, Page());
            Assert.True(Until(() => Page() == 2, 120));
            // Page 2 is the last of three, so the right arrow hides.
            Assert.False(Get<ArrowAnim>(manual, "rightArrowAnim").gameObject.activeSelf);

            // Cancel fades it out and hands back to the menu.
            Press(KeyCode.Escape);
            // ReSelect turning true marks the hand-back to the menu; the screen ends inactive and
            // fully transparent.
            Assert.True(Until(() => menuUi.ReSelect), Log.ToString());
            Assert.False(manual.gameObject.activeSelf);
            Assert.Equal(0f, manual.GetComponent<CanvasGroup>().alpha);
        }

        [Fact]
        public void ATwoPageManualWithoutLoopingTurnsBetweenItsPagesButNotPastItsEnds()
        {
            ScreenPageScroll manual = null;
            ScreenScrollView view = null;
            World(m =>
            {
                var go = Node("Manual", m);
                go.SetActive(false);
                manual = go.AddComponent<ScreenPageScroll>();
                Set(manual, "leftArrowAnim", Arrow(manual, "Left"));
                Set(manual, "rightArrowAnim", Arrow(manual, "Right"));
                // Here the view hangs off the menu and the screen has no canvas group; only the
                // view's page methods are used.
                view = Node<ScreenScrollView>("View", m);
                var content = Node("Content", view, typeof(RectTransform), typeof(ScreenScrollContents));
                view.content = (RectTransform)content.transform;
                var list = content.GetComponent<ScreenScrollContents>().listContents = new List<GameObject>();
                for (int i = 0; i < 2; i++) list.Add(Node("Panel" + i, content, typeof(Image)));
            });
            // Sets up two pages starting at page 0, with the final argument false for the
            // no-looping case the test names.
            view.Setup(manual, 2, 0, 1920f, 0f, false);
            int Page() => Get<int>(view, "pageIndex");

            // PrevPage and NextPage return true when they turn the page and false at either end,
            // where the index stays put.
            Assert.False(view.PrevPage());
            Assert.True(view.NextPage());
            Assert.Equal(1, Page());
            Assert.False(view.NextPage());
            Assert.True(view.PrevPage());
            Assert.Equal(0, Page());
        }
    }
}
