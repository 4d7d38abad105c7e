/*
 * Runs a save and a load through the memory-card screens. Screen activates the mode's manager and
 * wires its detail panel, one page-tab on/off pair per page up to Page.Max, and ten list rows that
 * share that detail panel. The test registers the title and quick modes and saves into slot 11
 * from the title. It checks that the quick and auto pages only warn, then backs out. It reopens as
 * the load screen and loads the slot, which restores the saved name into the game's note and moves
 * to the quick mode.
 */
using System.Collections.Generic;
using Qualalin.Game;
using Qualalin.MemCard;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Qualalin.Tests.TitleScreens.ScreenWorld;
using static Qualalin.Tests.MenuScreens.Rig;

namespace Qualalin.Tests.MenuScreens
{
    public class MemCardTests : HostTest
    {
        /// <summary>A save/load screen ("SaveMgr"/"LoadMgr", set-active) as its prefab wires it: ten rows a page,
        /// twelve page tabs (ten save pages, quick, auto), the detail panel and the arrows.</summary>
        static MemCardMgr Screen(Process.Mode pm, MemCardMgrBase.Mode mode)
        {
            var mgr = SetActive<MemCardMgr>(pm);
            // The name is the mode plus "Mgr", as in SaveMgr or LoadMgr.
            Set(mgr, "joyconName", pm + "Mgr");
            Set(mgr, "mode", mode);

            var detail = Node<MemCardDataDetail>("Detail", mgr);
            Set(detail, "mgr", mgr);
            Set(detail, "dataObj", Node("Data", detail));
            Set(detail, "nodataObj", Node("NoData", detail));
            foreach (var n in new[] { "dataText", "datanoText", "lnameText", "fnameText", "chapText", "yearMonthText", "progText" })
                Set(detail, n, Text(detail, n));
            Set(detail, "routeImg", Image(detail, "Route"));
            var trust = new List<Image>();
            for (int i = 0; i < 5; i++) trust.Add(Image(detail, "Trust" + i));
            Set(detail, "trustImgs", trust);
            // Six empty sprite entries per list; only the count is filled in.
            Set(detail, "charaSprt", new List<Sprite>(new Sprite[6]));
            Set(detail, "trustSprt", new List<Sprite>(new Sprite[6]));
            Set(detail, "progSlider", Node<Slider>("Prog", detail));
            mgr.dataDetail = detail;
            Set(mgr, "leftArrowAnim", Arrow(mgr, "Left"));
            Set(mgr, "rightArrowAnim", Arrow(mgr, "Right"));

            var tab = Node<MemCardPageTabBase>("Tabs", mgr);
            var on = new List<GameObject>(); var off = new List<GameObject>();
            // One on and one off object per page, up to Page.Max.
            for (int i = 0; i < (int)MemCardMgrBase.Page.Max; i++) { on.Add(Node("On" + i, tab)); off.Add(Node("Off" + i, tab)); }
            Set(tab, "pageTabOnObj", on);
            Set(tab, "pageTabOffObj", off);
            mgr.pageTab = tab;

            var data = Node<MemCardData>("List", mgr);
            Set(data, "mgr", mgr);
            Set(data, "cursorTns", Node("Cursor", data).transform);
            Set(data, "newTns", Node("New", data).transform);
            var rows = new List<MemCardDataItemBase>();
            for (int i = 0; i < 10; i++)
            {
                var row = Node<MemCardDataItem>("Row" + i, data);
                // Every row points at the one shared detail panel.
                Set(row, "dataDetail", detail);
                // Two colours and two background slots per row.
                Set(row, "fontColor", new List<Color> { Color.gray, Color.white });
                Set(row, "bgSprt", new List<Sprite> { null, null });
                Set(row, "noDataTxt", Text(row, "NoData"));
                Set(row, "onDataObj", Node("OnData", row));
                Set(row, "bgImg", Image(row, "Bg"));
                foreach (var n in new[] { "noTxt", "titleTxt", "nameTxt", "timeTxt" }) Set(row, n, Text(row, n));
                rows.Add(row);
            }
            Set(data, "dataItem", rows);
            Set(mgr, "data", data);
            return mgr;
        }

        /// <summary>
        /// Reads the manager's run-mode string; the test waits for "run" before pressing keys.
        /// </summary>
        static string Run(ManagerBase m) { return Get<string>(m, "runmode"); }

        [Fact]
        public void SavesToTheChosenSlotWarnsOnQuickAndAutoAndLoadsItBack()
        {
            World();
            Target(Process.Mode.Title);
            // Quick is the mode the load hands over to at the end.
            Target(Process.Mode.Quick);
            var save = Screen(Process.Mode.Save, MemCardMgrBase.Mode.Save);
            var load = Screen(Process.Mode.Load, MemCardMgrBase.Mode.Load);
            // Starts at the title so the save screen has a mode to go back to.
            Proc.Transit(Process.Mode.Title);
            Assert.True(Until(() => Process.thisMode == Process.Mode.Title));

            // Save: row 1 of page 1 (slot 11), confirmed with Yes.
            QGame.gbal.note.lname = "Kiri";
            Proc.Transit(Process.Mode.Save);
            Assert.True(Until(() => Run(save) == "run"), Log.ToString());
            Press(KeyCode.PageDown);
            // With ten rows a page, page 1 row 1 gives slot 1 × 10 + 1 = 11, which the detail
            // later shows one-based as "12".
            Press(KeyCode.DownArrow);
            Assert.Equal(MemCardMgrBase.Page.Save01, save.pageTab.selectPage);
            Press(KeyCode.Return);
            // Answer returns the open dialog's message and answers yes.
            Assert.Equal(PrjDialog.Message(PrjDialog.Msg.SaveConfirm), Answer(true));
            // The save is finished once the save-load update flag drops and no dialog remains.
            Assert.True(Until(() => !Get<bool>(save, "saveLoadUpdate") && CmnDialog.Instance.GetCount() == 0), Log.ToString());
            Assert.Equal("Kiri", QGame.ndat.note[11].lname);
            Assert.True(QGame.ndat.note[11].playtime > 0);
            // The play environment remembers the chosen slot and page, which is what reopens the
            // load screen on Save01.
            Assert.Equal(11, QGame.ndat.playenv.saveSelList);
            Assert.Equal(1, QGame.ndat.playenv.saveDspList);
            Assert.Equal("12", Get<Text>(save.dataDetail, "datanoText").text);
            // Lets a few frames run before the next key.
            UnityHost.RunFrames(3);

            // The quick and auto pages only warn.
            Press(KeyCode.PageUp);
            Press(KeyCode.PageUp);
            Assert.Equal(MemCardMgrBase.Page.Auto, save.pageTab.selectPage);
            Press(KeyCode.Return);
            Assert.Equal(PrjDialog.Message(PrjDialog.Msg.SaveWarningAuto), Answer(true));
            UnityHost.RunFrames(3);
            Press(KeyCode.PageUp);
            Assert.Equal(MemCardMgrBase.Page.Quick, save.pageTab.selectPage);
            Press(KeyCode.Return);
            Assert.Equal(PrjDialog.Message(PrjDialog.Msg.SaveWarningQuick), Answer(true));
            UnityHost.RunFrames(3);
            // Slot 11 still holds the saved name, so neither warning wrote anything.
            Assert.Equal("Kiri", QGame.ndat.note[11].lname);

            // Back leaves for the mode it came from.
            Press(KeyCode.Escape);
            Assert.True(Until(() => Process.thisMode == Process.Mode.Title), Log.ToString());

            // Load: the screen reopens on the saved page and row; Yes reads the slot from the file and goes to Quick.
            QGame.gbal.note.lname = "Other";
            // The live name is now "Other", so only a read from the slot can bring back "Kiri".
            Proc.Transit(Process.Mode.Load);
            Assert.True(Until(() => Run(load) == "run"), Log.ToString());
            Assert.Equal(MemCardMgrBase.Page.Save01, load.pageTab.selectPage);
            Assert.Equal("Kiri", QGame.ndat.note[11].lname);
            Press(KeyCode.Return);
            Assert.Equal(PrjDialog.Message(PrjDialog.Msg.LoadConfirm), Answer(true));
            Assert.True(Until(() => Process.thisMode == Process.Mode.Quick), Log.ToString());
            Assert.Equal("Kiri", QGame.gbal.note.lname);
        }
    }
}
