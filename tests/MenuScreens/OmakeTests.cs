/*
 * Tests four extras screens: sound test, event replay, character viewer and album. Screen builds a
 * manager template for a mode from pages of items made by It, adds item slots and a five-item
 * rolling tab bar, and pushes the title on the mode stack so Escape returns to it. Open transits
 * and waits until the manager is found and taking input. Rows appends names to an enum table so
 * each name's value is its position, and the owned-flag sets in the tests refer to those
 * positions. Each test checks which slots show titles, the total rate text, and the cue or mode
 * that OK starts.
 */
using System.Collections.Generic;
using System.IO;
using Qualalin.Game;
using Qualalin.Lib;
using Qualalin.Omake;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Qualalin.Tests.TitleScreens.ScreenWorld;
using static Qualalin.Tests.MenuScreens.Rig;
using Enums = Qualalin.Game.UsrDef.Enums;

namespace Qualalin.Tests.MenuScreens
{
    public class OmakeTests : HostTest
    {
        /// <summary>One item of the extras table: title, entries, unlock flags.</summary>
        static OmakeData.OmakeDataItem It(string title, string[] datas, params string[] flags)
        {
            // Copies the entries and flags into fresh lists.
            return new OmakeData.OmakeDataItem { title = title, datas = new List<string>(datas), flags = new List<string>(flags) };
        }

        /// <summary>An extras screen ("&lt;Mode&gt;Mgr_" template) as its prefab wires it: its table, item slots showing a
        /// title (masked while locked), the rolling page tabs with one name a page, cursor, total rate and arrows.
        /// The title is stacked, as the title's extras menu leaves it.</summary>
        static T Screen<T>(Process.Mode mode, int slots, params OmakeData.OmakeDataItem[][] pages) where T : OmakeMgrBase
        {
            // The manager comes from the mode's template, and its joyconName takes the "<Mode>Mgr"
            // form that Open searches for.
            var mgr = Template<T>(mode);
            Set(mgr, "joyconName", mode + "Mgr");
            var data = Node<OmakeData>("OmakeData", mgr);
            data.pages = new List<OmakeData.OmakeDataPage>();
            foreach (var p in pages) data.pages.Add(new OmakeData.OmakeDataPage { items = new List<OmakeData.OmakeDataItem>(p) });
            Set(mgr, "data", data);
            var items = new List<OmakeItem>();
            // One slot per item shown at a time; slots beyond a page's items are inactive, and
            // Title reports them as null.
            for (int i = 0; i < slots; i++)
            {
                var item = Node<OmakeItem>("Item" + i, mgr);
                var text = Node<OmakeItemText>("Text", item);
                // One title text and two colours per slot.
                Set(text, "text", new List<Text> { Text(text, "Title") });
                Set(text, "color", new List<Color> { Color.gray, Color.white });
                Set(item, "itemText", text);
                items.Add(item);
            }
            Set(mgr, "items", items);
            Set(mgr, "cursorTns", Node("Cursor", mgr).transform);
            Set(mgr, "totalPerTxt", Text(mgr, "Total"));
            var tab = Node<OmakePageTab>("PageTab", mgr);
            Set(tab, "mgrBase", mgr);
            Set(tab, "moveSpd", 0.25f);
            Set(tab, "contentRectTransform", Node<RectTransform>("Content", tab));
            var tabs = new List<OmakeTabItem>();
            // Five rolling tab items, each given its type by position.
            for (int i = 0; i < 5; i++)
            {
                var t = Node("Tab" + i, tab, typeof(RectTransform), typeof(CanvasGroup), typeof(OmakeTabItem));
                Set(t.GetComponent<OmakeTabItem>(), "type", (OmakeTabItem.Type)i);
                Set(t.GetComponent<OmakeTabItem>(), "rectTransform", t.GetComponent<RectTransform>());
                Set(t.GetComponent<OmakeTabItem>(), "canvasGroup", t.GetComponent<CanvasGroup>());
                Set(t.GetComponent<OmakeTabItem>(), "text", Text(t.transform, "Text"));
                Set(t.GetComponent<OmakeTabItem>(), "outline8", t.AddComponent<Outline8>());
                tabs.Add(t.GetComponent<OmakeTabItem>());
            }
            Set(tab, "tabItemList", tabs);
            var names = new List<string>();
            // Tab names cover at least five entries, or one per page when there are more pages
            // than that.
            for (int i = 0; i < System.Math.Max(pages.Length, 5); i++) names.Add("Page" + i);
            Set(tab, "tabNameList", names);
            Set(mgr, "pageTab", tab);
            // Arrows are wired only when a non-public instance field named leftArrowAnim is found
            // on T.
            if (typeof(T).GetField("leftArrowAnim", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance) != null)
            {
                Set(mgr, "leftArrowAnim", Arrow(mgr, "Left"));
                Set(mgr, "rightArrowAnim", Arrow(mgr, "Right"));
            }
            // Registers the title and pushes it, so leaving the screen returns to the title.
            Target(Process.Mode.Title);
            Process.Push(Process.Mode.Title);
            return mgr;
        }

        static T Open<T>(Process.Mode mode) where T : OmakeMgrBase
        {
            Proc.Transit(mode);
            T mgr = null;
            // Waits for the running manager by name and for its input flag; mgr is assigned inside
            // the lambda and returned.
            Assert.True(Until(() => (mgr = GameObject.Find(mode + "Mgr")?.GetComponent<T>()) != null && Get<bool>(mgr, "inputUpdate")), Log.ToString());
            return mgr;
        }

        static string Title(OmakeMgrBase mgr, int slot)
        {
            var item = Get<List<OmakeItem>>(mgr, "items")[slot];
            // Null for an inactive slot, otherwise the slot's first title text.
            return item.gameObject.activeSelf ? Get<List<Text>>(Get<OmakeItemText>(item, "itemText"), "text")[0].text : null;
        }
        static string Total(OmakeMgrBase mgr) { return Get<Text>(mgr, "totalPerTxt").text; }
        static void Rows(string key, params string[] names)
        {
            var list = UsrDef.GetEnums(key);
            // Each name gets the table's current count as its value: on an empty table, BGM_01 is
            // 0, BGM_02 1, BGM_02B 2 and BGM_03 3.
            foreach (var n in names) list.Add(new Enums(n, list.Count));
        }

        [Fact]
        public void SoundTestUnlocksOwnedTracksAndPlaysOrStopsThem()
        {
            World();
            Rows("BGM", "BGM_01", "BGM_02", "BGM_02B", "BGM_03");
            // Owns value 2, BGM_02B; Theme holds BGM_02 and BGM_02B, so 2 of the 4 listed tracks
            // are reachable, shown as 50%.
            QGame.penv.sndbgms.Set(2);
            // Three slots: page one fills two of them, page two one.
            var tpl = Screen<OmkSndMgr>(Process.Mode.OmkSnd, 3,
                new[] { It("Opening", new[] { "BGM_01" }), It("Theme", new[] { "BGM_02", "BGM_02B" }) },
                new[] { It("Ending", new[] { "BGM_03" }) });
            // The playing icon is added to the template before the screen opens.
            Set(tpl, "playingIconTns", Node("Playing", tpl).transform);
            var mgr = Open<OmkSndMgr>(Process.Mode.OmkSnd);
            var icon = Get<Transform>(mgr, "playingIconTns");

            // Any owned entry opens its whole item: 2 of 4 tracks.
            Assert.Equal(("？？？？", "Theme", (string)null), (Title(mgr, 0), Title(mgr, 1), Title(mgr, 2)));
            Assert.Equal("50%", Total(mgr));
            // OK on the locked Opening must not request its cue.
            Press(KeyCode.Return);
            Assert.NotEqual("BGM_01", QualalinLib.Instance.adxcs.BGM.CueNameReauest);
            Press(KeyCode.DownArrow);
            Press(KeyCode.Return);
            // OK plays the item's first entry, BGM_02, rather than the owned BGM_02B.
            Assert.Equal("BGM_02", QualalinLib.Instance.adxcs.BGM.CueNameReauest);
            Assert.True(icon.gameObject.activeSelf);
            // The icon moves under the playing item's slot.
            Assert.Equal(Get<List<OmakeItem>>(mgr, "items")[1].transform, icon.parent);
            // OK on the playing item stops it: playingItem returns to -1 and the icon hides.
            Press(KeyCode.Return);
            Assert.Equal(-1, Get<int>(mgr, "playingItem"));
            Assert.False(icon.gameObject.activeSelf);

            Press(KeyCode.PageDown);
            Assert.True(Until(() => !mgr.IsDuring()));
            // Page two has only the locked Ending, so slot 1 is null.
            Assert.Equal(("？？？？", (string)null), (Title(mgr, 0), Title(mgr, 1)));
            Press(KeyCode.Escape);
            Assert.True(Until(() => Process.thisMode == Process.Mode.Title), Log.ToString());
        }

        /// <summary>The read-mark tables for these scripts (two blocks each, START and B1), with the given blocks read.</summary>
        static void Scripts(string[] names, params string[] read)
        {
            // The script names form the SC table, so each script's index is its position in names.
            Rows("SC", names);
            var inf = Node<AppGameDataScInf>("ScInf", QGame.appGameData);
            var lbl = Node<AppGameDataScLbl>("ScLbl", QGame.appGameData);
            var infs = new List<AppGameDataScInf.Data>();
            var lbls = new List<AppGameDataScLbl.Data>();
            for (int i = 0; i < names.Length; i++)
            {
                var d = new AppGameDataScInf.Data { scrpt = names[i] };
                // Each script owns two read-mark blocks starting at 2 × i; for example, EV_C has
                // blocks 4 and 5.
                d.scrblk.ofs = 2 * i; d.scrblk.max = 2;
                infs.Add(d);
                lbls.Add(new AppGameDataScLbl.Data { script = names[i], labels = new List<string> { "START", "B1" } });
            }
            Set(inf, "datas", infs);
            Set(lbl, "datas", lbls);
            QGame.appGameData.scInf = inf;
            QGame.appGameData.scLbl = lbl;
            // Marks block 0 of each listed script as read.
            foreach (var r in read) global::Qualalin.Adv2.Adv2.SetScrblks(System.Array.IndexOf(names, r), 0);
        }

        [Fact]
        public void EventReplayUnlocksReadScenesAndStartsTheChosenOne()
        {
            World();
            // EV_A and EV_B are read; the other three are not.
            Scripts(new[] { "EV_A", "EV_B", "EV_C", "EV_D", "EV_E" }, "EV_A", "EV_B");
            Rows("SF", "SF_B", "SF_EP", "SF_D");
            // GF_OMAKE is 0, GF_EX_KON 1, GF_EX_HIJ 2 and GF_EX_HAT 3, the flags the replay
            // asserts read.
            Rows("GF", "GF_OMAKE", "GF_EX_KON", "GF_EX_HIJ", "GF_EX_HAT");
            // SF_B is 0, SF_EP 1 and SF_D 2, so sysflags 0 and 1 open SF_B and SF_EP and leave
            // SF_D closed.
            QGame.penv.sysflag.Set(0);
            QGame.penv.sysflag.Set(1);
            QGame.rdev.lname = "Kiri";
            // Adv2 is registered as the mode the replay starts.
            Target(Process.Mode.Adv2);
            // Page one: A is read, B is read and flagged, and C is unread but flagged and last
            // with A and B open, so all three open. Page two: D is unread with SF_D off, so E
            // stays closed behind it despite SF_EP. 3 of 5 gives 60%.
            var tpl = Screen<OmkEveMgr>(Process.Mode.OmkEve, 3,
                new[] { It("A", new[] { "EV_A", "A_START", "START", "CHAP_01_02" }), It("B", new[] { "EV_B", "B_START", "START", "CHAP_01_03" }, "SF_B"),
                        It("C", new[] { "EV_C", "C_START", "START", "CHAP_EPILOG" }, "SF_EP") },
                new[] { It("D", new[] { "EV_D", "D_START", "START", "CHAP_02_01" }, "SF_D"), It("E", new[] { "EV_E", "E_START", "START", "CHAP_02_02" }, "SF_EP") });
            // The event screen also needs a list scroll rect with a viewport and content.
            var scroll = Node<QualalinScrollRect>("List", tpl);
            scroll.viewport = Node<RectTransform>("Viewport", scroll);
            scroll.content = Node<RectTransform>("Content", scroll.viewport);
            Set(tpl, "listScrollRect", scroll);
            // Opens the event screen after the template is fully wired.
            var mgr = Open<OmkEveMgr>(Process.Mode.OmkEve);

            // Read and flagged scenes open; the page's last scene opens on its flags alone once all before it are open.
            Assert.Equal(("A", "B", "C"), (Title(mgr, 0), Title(mgr, 1), Title(mgr, 2)));
            Assert.Equal("60%", Total(mgr));
            Press(KeyCode.PageDown);
            Assert.True(Until(() => !mgr.IsDuring()));
            Assert.Equal(("？？？？", "？？？？"), (Title(mgr, 0), Title(mgr, 1)));
            // OK on a locked scene does nothing, so the mode stays OmkEve.
            Press(KeyCode.Return);
            Press(KeyCode.PageUp);
            Assert.True(Until(() => !mgr.IsDuring()));
            Assert.Equal(Process.Mode.OmkEve, Process.thisMode);

            // OK on B replays it: its script and start, the page's character, chapter and run, the extras flags.
            Press(KeyCode.DownArrow);
            Press(KeyCode.Return);
            Assert.True(Until(() => Process.thisMode == Process.Mode.Adv2), Log.ToString());
            var adv = QGame.gbal.adv2;
            // The start label is the item's second entry with "SCR_" in front, and the next mode
            // leads back to the replay screen.
            Assert.Equal(("EV_B", "SCR_B_START", Process.Mode.OmkEve), (adv.scriptInf.scriptName, adv.scriptInf.startLabel, adv.scriptEnv.nextMode));
            // CHAP_01_03 gives chapter CHAP_01 and run CHAP_01_03; the name is copied from rdev.
            Assert.Equal((PrjAssign.idCHR.KON, PrjAssign.Chapter.CHAP_01, PrjAssign.Chaprun.CHAP_01_03, "Kiri"),
                (QGame.gbal.note.eventcid, QGame.gbal.note.chapter, QGame.gbal.note.chaprun, QGame.gbal.note.lname));
            Assert.Equal(PrjAssign.idCHR.KON, QGame.gbal.param.maincid[1]);
            // Extras flags: GF_OMAKE and GF_EX_KON are on, GF_EX_HIJ is off.
            Assert.True(QGame.gbal.gflag.Get(0) && QGame.gbal.gflag.Get(1) && !QGame.gbal.gflag.Get(2));
            // The replay state keeps item 1 on page 0 selected for coming back.
            Assert.Equal((true, 1, 0), (QGame.rdev.omk.enable, QGame.rdev.omk.omkEveSelectItem, QGame.rdev.omk.omkEveSelectPage));
        }

        static OmkChrMenuItem MenuItem(Component mgr, OmkChrMgr.MenuItemType type)
        {
            // One menu row of the character viewer, with two frame sprites, three two-colour
            // lists, four texts and arrows.
            var m = Node<OmkChrMenuItem>("Menu" + type, mgr);
            m.menuItemType = type;
            Set(m, "frameImg", Image(m, "Frame"));
            Set(m, "frameSprts", new List<Sprite> { null, null });
            foreach (var n in new[] { "labelText", "nowText", "maxText", "slashText" }) Set(m, n, Text(m, n));
            foreach (var n in new[] { "labelColor", "labelOutlineColor", "textColor" }) Set(m, n, new List<Color> { Color.gray, Color.white });
            Set(m, "leftArrowAnim", Arrow(m, "Left"));
            Set(m, "rightArrowAnim", Arrow(m, "Right"));
            return m;
        }

        static OmakeData.OmakeDataItem Outfit(string title, int ofs, int max, params string[] looks)
        {
            // An outfit whose entries are its looks; ofs and max give its range of body flags.
            var it = It(title, looks); it.ofs = ofs; it.max = max; return it;
        }

        static OmakeData.OmakeDataPage Page(params OmakeData.OmakeDataItem[] items)
        {
            return new OmakeData.OmakeDataPage { items = new List<OmakeData.OmakeDataItem>(items) };
        }

        /// <summary>The character viewer with its outfit pages, voice pages and the cloth, looks and voice rows, opened.</summary>
        static OmkChrMgr CharacterViewer(OmakeData.OmakeDataItem[][] outfits, params OmakeData.OmakeDataPage[] voices)
        {
            // No item slots; the outfit pages are the main table and the voice pages form a second
            // table.
            var tpl = Screen<OmkChrMgr>(Process.Mode.OmkChr, 0, outfits);
            var vois = Node<OmakeData>("VoiceData", tpl);
            vois.pages = new List<OmakeData.OmakeDataPage>(voices);
            Set(tpl, "dataVois", vois);
            Set(tpl, "menuItems", new List<OmkChrMenuItem> { MenuItem(tpl, OmkChrMgr.MenuItemType.Cloth), MenuItem(tpl, OmkChrMgr.MenuItemType.Looks), MenuItem(tpl, OmkChrMgr.MenuItemType.Voice) });
            var mgr = Open<OmkChrMgr>(Process.Mode.OmkChr);
            // Waits until the manager reports it is no longer mid-transition.
            Assert.True(Until(() => !mgr.IsDuring()));
            return mgr;
        }

        [Fact]
        public void CharacterViewerOpensOwnedOutfitsAndPlaysOpenVoices()
        {
            World();
            Rows("SF", "SF_V1", "SF_V2");
            Rows("VID", "VID_KON");
            QGame.penv.sysflag.Set(0);
            // Body flags 1 and 2 are set: Uniform covers 0–1 and is owned through 1, Casual covers
            // 2, and Swim's 3 is unset.
            QGame.penv.spbodys.Set(1);
            QGame.penv.spbodys.Set(2);
            var mgr = CharacterViewer(
                new[] { new[] { Outfit("Uniform", 0, 2, "SP_KON_A", "SP_KON_A2"), Outfit("Casual", 2, 1, "SP_KON_B"), Outfit("Swim", 3, 1, "SP_KON_C") } },
                Page(It("V1", new[] { "KON_0001" }, "SF_V1"), It("V2", new[] { "KON_0002" }, "SF_V2")));
            var menus = Get<List<OmkChrMenuItem>>(mgr, "menuItems");
            // A row's text as "now/max".
            string Shown(int m) => Get<Text>(menus[m], "nowText").text + "/" + Get<Text>(menus[m], "maxText").text;

            // An outfit is owned when any of its body flags is set; looks and open voices count toward the rate.
            Assert.Equal(("1/3", "1/2", "SP_KON_A"), (Shown(0), Shown(1), Get<string>(mgr, "dispLookDef")));
            // Open looks are Uniform's two and Casual's one (3 of 4), plus 1 of 2 voices: 4 of 6,
            // shown truncated as 66%.
            Assert.Equal("66%", Total(mgr));
            Press(KeyCode.RightArrow);
            Assert.True(Until(() => !mgr.IsDuring()));
            Assert.Equal(("2/3", "1/1", "SP_KON_B"), (Shown(0), Shown(1), Get<string>(mgr, "dispLookDef")));
            // Right from Casual skips the unowned Swim and wraps to Uniform.
            Press(KeyCode.RightArrow);
            Assert.True(Until(() => !mgr.IsDuring()));
            Assert.Equal(("1/3", "SP_KON_A"), (Shown(0), Get<string>(mgr, "dispLookDef")));

            // OK on the voice row plays the open voice.
            Press(KeyCode.DownArrow);
            // Two Downs reach the voice row.
            Press(KeyCode.DownArrow);
            Press(KeyCode.Return);
            Assert.Equal("KON_0001", QualalinLib.Instance.adxcs.VOI.CueNameReauest);
            Press(KeyCode.Escape);
            Assert.True(Until(() => Process.thisMode == Process.Mode.Title), Log.ToString());
        }

        [Fact]
        public void AlbumOpensOwnedPicturesWithTheirTouchVoicesAndPlaysMovies()
        {
            World();
            Rows("BG", "BG_010_A0", "BG_010_B0");
            Rows("EG", "EG_001", "EG_002");
            Rows("SF", "SF_KISS");
            Rows("MOV", "MOV_OP", "MOV_ED");
            Rows("VID", "VID_KON");
            QGame.penv.graphbg.Set(0);
            QGame.penv.sysflag.Set(0);
            var voice = Node<AppGameDataEgVoiceData>("EgVoice", QGame.appGameData);
            Set(voice, "datas", new List<AppGameDataEgVoiceData.EgVoiceData> { new AppGameDataEgVoiceData.EgVoiceData
                { eventCg = "EG_001", touchPosi = new Vector2(100, 50), touchSize = new Vector2(80, 80), voiceName = "KON_0100" } });
            QGame.appGameData.egVoice = voice;
            // Writes a sixteen-byte file at PC/op.usm under streaming assets for the Opening
            // item's "op" entry.
            string movie = Path.Combine(Application.streamingAssetsPath, "PC", "op.usm");
            Directory.CreateDirectory(Path.GetDirectoryName(movie));
            File.WriteAllBytes(movie, new byte[16]);

            // BG_010_A0 is 0, so graphbg 0 opens Sky; SF_KISS is 0, so Kiss opens; Hug has no flag
            // and stays closed. On page two, Opening needs no flag and Ending waits on MOV_ED,
            // which is unset.
            var tpl = Screen<OmkAlbMgr>(Process.Mode.OmkAlb, 3,
                new[] { It("Sky", new[] { "BG_010_A0", "BG_010_B0" }), It("Kiss", new[] { "EG_001" }, "SF_KISS"), It("Hug", new[] { "EG_002" }) },
                new[] { It("Opening", new[] { "op" }), It("Ending", new[] { "ed" }, "MOV_ED") });
            // The album also needs the touch blocker, the movie view and two touch buttons.
            Set(tpl, "touchRejectObj", Node("TouchReject", tpl));
            var movieGo = Node("Movie", tpl);
            var albMovie = movieGo.AddComponent<OmkAlbMovie>();
            Set(albMovie, "movieBackImageObj", Node("Back", movieGo));
            var screen = Node("Screen", movieGo, typeof(RectTransform), typeof(CriManaMovieControllerForUI));
            Set(albMovie, "movieScreenImageObj", screen);
            Set(albMovie, "movieScreenImageRect", screen.GetComponent<RectTransform>());
            Set(tpl, "albMovie", albMovie);
            var touch = Node<OmakeAlbEgTouch>("EgTouch", tpl);
            touch.touchButton = new List<OmakeAlbEgTouchButton>();
            for (int i = 0; i < 2; i++)
            {
                var b = Node<OmakeAlbEgTouchButton>("Touch" + i, touch);
                Set(b, "rectTransform", b.gameObject.AddComponent<RectTransform>());
                touch.touchButton.Add(b);
            }
            Set(tpl, "egTouch", touch);
            var mgr = Open<OmkAlbMgr>(Process.Mode.OmkAlb);
            // The album's run type as text, such as Select, EgView or MvPlay.
            string Run() => Get<object>(mgr, "runtype").ToString();

            // Backgrounds open by their own flag, a picture with one flag by that flag, the opening movie always.
            Assert.Equal(("Sky", "Kiss", "？？？？"), (Title(mgr, 0), Title(mgr, 1), Title(mgr, 2)));
            Assert.Equal("50%", Total(mgr));
            // Up from slot 0 wraps to the locked Hug, where OK leaves the run type at Select.
            Press(KeyCode.UpArrow);
            Press(KeyCode.Return);
            Assert.Equal("Select", Run());

            // A picture: viewed with its touch spots; a touch plays its voice; back returns to the list.
            Press(KeyCode.UpArrow);
            // Up again reaches Kiss, which opens the picture view.
            Press(KeyCode.Return);
            Assert.True(Until(() => Run() == "EgView"), Log.ToString());
            Assert.True(Get<GameObject>(mgr, "touchRejectObj").activeSelf);
            var spot = Get<OmakeAlbEgTouch>(mgr, "egTouch").touchButton[0];
            Assert.True(spot.gameObject.activeSelf);
            // The touch spot sits at the voice data's touch position.
            Assert.Equal(new Vector2(100, 50), Get<RectTransform>(spot, "rectTransform").anchoredPosition);
            // Calls the button's click handler directly.
            spot.OnClickedVoiPlay();
            Assert.Equal("KON_0100", QualalinLib.Instance.adxcs.VOI.CueNameReauest);
            Press(KeyCode.Escape);
            Assert.True(Until(() => Run() == "Select"), Log.ToString());
            Assert.False(Get<GameObject>(mgr, "touchRejectObj").activeSelf);

            // A movie: played on the album's screen until it ends.
            Press(KeyCode.PageDown);
            Assert.True(Until(() => !mgr.IsDuring()));
            Assert.Equal(("Opening", "？？？？"), (Title(mgr, 0), Title(mgr, 1)));
            // On page two the cursor is still on slot 1, the locked Ending, so OK does nothing
            // until Up reaches Opening.
            Press(KeyCode.Return);
            Assert.Equal("Select", Run());
            Press(KeyCode.UpArrow);
            Press(KeyCode.Return);
            var player = Get<GameObject>(Get<OmkAlbMovie>(mgr, "albMovie"), "movieScreenImageObj").GetComponent<CriManaMovieControllerForUI>().player;
            // Waits for the UI movie controller's player to report playing.
            Assert.True(Until(() => player.status == CriMana.Player.Status.Playing), Log.ToString());
            Assert.Equal("MvPlay", Run());
            // The screen returns to Select once the movie ends, and the movie view is hidden.
            Assert.True(Until(() => Run() == "Select"), Log.ToString());
            Assert.False(Get<OmkAlbMovie>(mgr, "albMovie").gameObject.activeSelf);
            Press(KeyCode.Escape);
            Assert.True(Until(() => Process.thisMode == Process.Mode.Title), Log.ToString());
        }

        [Fact]
        public void CharacterViewerVoiceRowSkipsClosedVoicesAndIgnoresOkWhenNoneIsOpen()
        {
            World();
            // SF_V1 is 0, SF_V2 1 and SF_V3 2; sysflags 0 and 2 open V1 and V3, and body flag 0
            // owns both one-look outfits.
            Rows("SF", "SF_V1", "SF_V2", "SF_V3");
            Rows("VID", "VID_KON");
            QGame.penv.spbodys.Set(0);
            QGame.penv.sysflag.Set(0);
            QGame.penv.sysflag.Set(2);
            var mgr = CharacterViewer(
                new[] { new[] { Outfit("Uniform", 0, 1, "SP_KON_A") }, new[] { Outfit("Casual", 0, 1, "SP_KON_B") } },
                Page(It("V1", new[] { "KON_0001" }, "SF_V1"), It("V2", new[] { "KON_0002" }, "SF_V2"), It("V3", new[] { "KON_0003" }, "SF_V3")),
                Page(It("V4", new[] { "KON_0004" }, "SF_V2")));

            // Two open voices: right on the voice row passes the closed one and OK plays the next open voice.
            Press(KeyCode.DownArrow);
            Press(KeyCode.DownArrow);
            // Right on the voice row passes the closed V2 and lands on V3.
            Press(KeyCode.RightArrow);
            Press(KeyCode.Return);
            Assert.Equal("KON_0003", QualalinLib.Instance.adxcs.VOI.CueNameReauest);

            // A page with no open voice: OK on the voice row plays nothing and the screen still answers.
            Press(KeyCode.PageDown);
            Assert.True(Until(() => !mgr.IsDuring()));
            Press(KeyCode.Return);
            // The cue is still KON_0003, so no new voice was requested.
            Assert.Equal("KON_0003", QualalinLib.Instance.adxcs.VOI.CueNameReauest);
            Press(KeyCode.Escape);
            Assert.True(Until(() => Process.thisMode == Process.Mode.Title), Log.ToString());
        }
    }
}
