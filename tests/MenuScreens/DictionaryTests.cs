/*
 * Drives the dictionary screen end to end on the test host. Ui builds the overlay's object tree
 * and Rows installs a five-word table with its tab and scene-word tables. Open puts both in place,
 * registers the title and dictionary modes and transits to the dictionary. The read-back helpers
 * Word, Shown, Expl and TabOn all go through the static ui field that Open sets, so they only work
 * after Open. Each test then presses keys and checks which tab is lit, which word rows are visible
 * and what the detail panel shows, ending with Escape back to the title.
 */
using System.Collections;
using System.Collections.Generic;
using Qualalin.Game;
using Qualalin.Renka;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Qualalin.Tests.TitleScreens.ScreenWorld;
using static Qualalin.Tests.MenuScreens.Rig;

namespace Qualalin.Tests.MenuScreens
{
    public class DictionaryTests : HostTest
    {
        /// <summary>The dictionary overlay under the main menu: eleven tabs, six word rows, the detail panel.</summary>
        static DictionaryUi Ui(Component menu)
        {
            var go = Node("DictionaryUi", menu);
            // Starts inactive so the component does not run before the fields below are wired.
            go.SetActive(false);
            var ui = go.AddComponent<DictionaryUi>();
            var detail = Node<WordDetail>("Detail", ui);
            Set(detail, "subText", Text(detail, "Word"));
            // The explanation object carries a HyphenationJpn beside its Text, and the detail
            // panel gets a reference to each of them below.
            var expl = Node("Expl", detail, typeof(Text), typeof(HyphenationJpn));
            ((RectTransform)expl.transform).sizeDelta = new Vector2(2000, 400);
            Set(detail, "detailText", expl.GetComponent<Text>());
            Set(detail, "detailHyphenationJpn", expl.GetComponent<HyphenationJpn>());
            Set(ui, "wordDetail", detail);
            var scroll = Node<DictionaryScrollRect>("Scroll", ui);
            scroll.viewport = Node<RectTransform>("Viewport", scroll);
            scroll.content = Node<RectTransform>("Content", scroll.viewport);
            scroll.verticalScrollbar = Node<Scrollbar>("Bar", scroll);
            Set(ui, "wordScrollRect", scroll);
            var words = new List<WordText>();
            // Six word rows; when a tab has fewer words, the rest stay inactive, and Word reports
            // those rows as null.
            for (int i = 0; i < 6; i++)
            {
                var w = Node<WordText>("Word" + i, scroll.content);
                Set(w, "text", Text(w, "Text"));
                Set(w, "outline8", w.gameObject.AddComponent<Outline8>());
                words.Add(w);
            }
            Set(ui, "wordTexts", words);
            var tabs = new List<DictionaryTab>();
            // Eleven tabs, though Rows defines only ten tab entries: tabs 0 to 9 follow the table,
            // and tab 10 stays hidden on a plain open but is lit when the screen opens with scene
            // words.
            for (int i = 0; i < 11; i++)
            {
                var t = Node<DictionaryTab>("Tab" + i, ui);
                Set(t, "onObj", Node("On", t));
                Set(t, "offObj", Node("Off", t));
                tabs.Add(t);
            }
            Set(ui, "dictionaryTabs", tabs);
            Set(ui, "leftArrowAnim", Arrow(ui, "Left"));
            Set(ui, "rightArrowAnim", Arrow(ui, "Right"));
            return ui;
        }

        /// <summary>The test's own dictionary: five words; tab 0 holds words 0 and 1, tab 1 word 2, the rest word 3;
        /// the scene-word table knows two spellings of word 1 and word 4.</summary>
        static void Rows()
        {
            var data = Node<AppGameDataDictData>("DictData", QGame.appGameData);
            var list = new List<AppGameDataDictData.Data>();
            // Each explanation is the word plus its length, so Alpha's reads "Alpha means 5".
            foreach (var w in new[] { "Alpha", "Beta", "Gamma", "Delta", "Zeta" }) list.Add(new AppGameDataDictData.Data(w, w + " means " + w.Length));
            Set(data, "jpDatas", list);
            QGame.appGameData.dictData = data;
            var tab = Node<AppGameDataDictTabData>("DictTab", QGame.appGameData);
            // Tab 0 lists words 0 and 1 and tab 1 lists word 2; the loop fills tabs 2 to 9 with
            // word 3, making ten entries in all.
            var tabs = new List<AppGameDataDictTabData.Data> { new(new List<int> { 0, 1 }), new(new List<int> { 2 }) };
            for (int i = 2; i < 10; i++) tabs.Add(new(new List<int> { 3 }));
            Set(tab, "jpDatas", tabs);
            QGame.appGameData.dictTabData = tab;
            var same = Node<AppGameDataDictSame>("DictSame", QGame.appGameData);
            // Pairs of spelling and word index: "beta" and "BETA" both name word 1 (Beta) and
            // "zeta" names word 4 (Zeta); no other spelling has an entry.
            Set(same, "datas", new List<AppGameDataDictSame.Data> { new("beta", 1), new("BETA", 1), new("zeta", 4) });
            QGame.appGameData.dictSame = same;
        }

        static DictionaryUi ui;
        /// <summary>
        /// Returns null for an inactive row, so a row past the end of the tab's words compares
        /// equal to null.
        /// </summary>
        static string Word(int i) { var w = Get<List<WordText>>(ui, "wordTexts")[i]; return w.gameObject.activeSelf ? Get<Text>(w, "text").text : null; }
        static string Shown { get { return Get<Text>(Get<WordDetail>(ui, "wordDetail"), "subText").text; } }
        static string Expl { get { return Get<Text>(Get<WordDetail>(ui, "wordDetail"), "detailText").text; } }
        /// <summary>
        /// Index of the tab whose On object is active, or -1 when none is.
        /// </summary>
        static int TabOn { get { return Get<List<DictionaryTab>>(ui, "dictionaryTabs").FindIndex(t => Get<GameObject>(t, "onObj").activeSelf); } }

        /// <summary>The dictionary screen opened from the title with the test's rows, changed by the given step first.</summary>
        static void Open(System.Action changeRows = null)
        {
            // The world callback builds the overlay under the menu and stores it in ui before the
            // tables are installed.
            World(m => Set(m, "dictionaryUi", ui = Ui(m)));
            Rows();
            // Runs after Rows, so the step edits the tables the screen will read.
            changeRows?.Invoke();
            Target(Process.Mode.Title);
            var mgr = Template<DictionaryMgr>(Process.Mode.Dictionary);
            // Escape hands over to the title mode registered just above.
            Set(mgr, "nextMode", Process.Mode.Title);
            Proc.Transit(Process.Mode.Dictionary);
            // Waits for the overlay's started flag; if it never comes, the host log is attached to
            // the failure.
            Assert.True(Until(() => Get<bool>(ui, "started")), Log.ToString());
        }

        [Fact]
        public void DictionaryScreenListsTabsAndWordsAndSceneWordsGetTheirOwnTab()
        {
            Open();

            // Ten tabs from tab 0; its two words, the first selected and explained.
            Assert.False(Get<List<DictionaryTab>>(ui, "dictionaryTabs")[10].gameObject.activeSelf);
            Assert.Equal(0, TabOn);
            // Tab 0 holds two words, so the third row is hidden.
            Assert.Equal(new[] { "Alpha", "Beta", null }, new[] { Word(0), Word(1), Word(2) });
            Assert.Equal(("Alpha", "Alpha means 5"), (Shown, Expl));
            Press(KeyCode.DownArrow);
            Assert.Equal("Beta", Shown);
            // Down from the last word wraps to the first.
            Press(KeyCode.DownArrow);
            Assert.Equal("Alpha", Shown);
            Press(KeyCode.PageDown);
            Assert.Equal((1, "Gamma", null), (TabOn, Word(0), Word(1)));
            Assert.Equal("Gamma", Shown);
            // PageUp from tab 1 goes to 0 and then wraps to 9, passing over the hidden tab 10; tab
            // 9 holds word 3, Delta.
            Press(KeyCode.PageUp);
            Press(KeyCode.PageUp);
            Assert.Equal((9, "Delta"), (TabOn, Word(0)));

            // Back closes it and the manager moves on.
            Press(KeyCode.Escape);
            Assert.True(Until(() => Process.thisMode == Process.Mode.Title), Log.ToString());
            // Closing leaves the overlay inactive.
            Assert.False(ui.gameObject.activeSelf);

            // From a scene: its words, once each and only the known ones, on tab 10, which opens first.
            bool closed = false;
            // Opens from a scene with four spellings: the two for Beta collapse into one row,
            // "nothing" has no entry and is dropped, and "zeta" adds Zeta; the callback records
            // the close.
            Menu.StartCoroutine(Menu.CoDictionaryStart(() => closed = true, new[] { "beta", "BETA", "nothing", "zeta" }));
            Assert.True(Until(() => Get<bool>(ui, "started")), Log.ToString());
            Assert.Equal(10, TabOn);
            Assert.Equal(new[] { "Beta", "Zeta", null }, new[] { Word(0), Word(1), Word(2) });
            // PageDown from tab 10 wraps to tab 0.
            Press(KeyCode.PageDown);
            Assert.Equal((0, "Alpha"), (TabOn, Word(0)));
            Press(KeyCode.Escape);
            Assert.True(Until(() => closed), Log.ToString());
        }

        [Fact]
        public void AfterAnEmptyTabTheNextTabSelectsItsFirstWordAndTakesKeys()
        {
            // Empties tab 1's word list after Rows, so the second tab has no words.
            Open(() => Get<List<AppGameDataDictTabData.Data>>(QGame.appGameData.dictTabData, "jpDatas")[1].dataIdxs.Clear());

            Press(KeyCode.PageDown);
            // The empty tab shows no row at all.
            Assert.Equal((1, null), (TabOn, Word(0)));
            // Down on the empty tab must leave input working.
            Press(KeyCode.DownArrow);
            Press(KeyCode.PageDown);
            // Tab 2 has one word, so Down lands on Delta again, and the detail shows it, which
            // proves the word was selected on arrival.
            Press(KeyCode.DownArrow);
            Assert.Equal((2, "Delta"), (TabOn, Shown));
            Press(KeyCode.Escape);
            Assert.True(Until(() => Process.thisMode == Process.Mode.Title), Log.ToString());
        }
    }
}
