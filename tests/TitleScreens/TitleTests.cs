/*
 * Walks the title screen from its intro through every main-menu choice in one run. It builds a
 * TitleMgr template with two menus, credit, exit, fiction-image and movie objects, registers
 * landing managers for Adv2 and OmkEve, and transits into Title. Option and Load are set-active
 * managers that run inside the title, while extras and new game leave it by transit with Title
 * pushed on the mode stack. MoveTo, Run and MainMenu read the live clone's private state, so they
 * hold only while it exists.
 */
using System.Collections.Generic;
using Qualalin.Common;
using Qualalin.Game;
using Qualalin.Lib;
using Qualalin.Title;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Qualalin.Tests.TitleScreens.ScreenWorld;

namespace Qualalin.Tests.TitleScreens
{
    public class TitleTests : HostTest
    {
        /// <summary>
        /// Builds a menu of count items, each a button with an Off and an On child in that order,
        /// and gives the menu the item list and a parallel list of their rect transforms.
        /// </summary>
        static TitleMenu Menu(Component parent, string name, TitleMenu.MenuType type, int count)
        {
            var menu = Node<TitleMenu>(name, parent);
            var items = new List<TitleMenuItemBase>();
            var rects = new List<RectTransform>();
            for (int i = 0; i < count; i++)
            {
                var item = Node(name + i, menu, typeof(RectTransform), typeof(Button), typeof(TitleMenuItemBase)).GetComponent<TitleMenuItemBase>();
                Set(item, "itemObj", new List<GameObject> { Node("Off", item), Node("On", item) });
                Set(item, "button", item.GetComponent<Button>());
                items.Add(item);
                rects.Add((RectTransform)item.transform);
            }
            Set(menu, "menuItem", items);
            Set(menu, "itemRectTrns", rects);
            Set(menu, "menuType", type);
            return menu;
        }

        static TitleMgr Live { get { return GameObject.Find("TitleMgr")?.GetComponent<TitleMgr>(); } }
        static string Run { get { return Get<string>(Live, "runmode"); } }
        static TitleMenu MainMenu { get { return Get<TitleMenu>(Live, "titleMenu"); } }

        /// <summary>
        /// Each press runs two frames; the loop steps one item at a time toward the index and stops
        /// when the menu's own mode reports it.
        /// </summary>
        static void MoveTo(TitleMenu menu, int index)
        {
            while (menu.menuMode != index) Press(menu.menuMode < index ? KeyCode.DownArrow : KeyCode.UpArrow);
        }

        /// <summary>
        /// Gives the sub-manager its own input name, so that once it closes the test can see input
        /// handed back to TitleMgr.
        /// </summary>
        static ManagerBase SubManager(Process.Mode mode)
        {
            var mgr = SetActive<ManagerBase>(mode);
            Set(mgr, "joyconName", mode + "Mgr");
            return mgr;
        }

        [Fact]
        public void TitleMenuLeadsToTheCreditExitConfirmOptionLoadExtrasAndNewGame()
        {
            Boot();
            // One voice id per character from KON to RYO, so whichever title call is drawn has an
            // entry.
            for (var c = PrjAssign.idCHR.KON; c <= PrjAssign.idCHR.RYO; c++)
                QGame.gamedata.vid.Add(new UsrDef.Enums { Key = "VID_" + c, Value = (int)c });
            // A single progress row whose chapter and year the new-game path copies into the note,
            // as checked at the end.
            Set(QGame.appGameData.proceedChap, "datas", new List<AppGameDataChapProg.Data>
                { new AppGameDataChapProg.Data { chapter = PrjAssign.Chapter.CHAP_01, year = PrjAssign.Year.BUN4, month = (PrjAssign.Month)2 } });
            Target(Process.Mode.Adv2);
            Target(Process.Mode.OmkEve);
            var title = Template<TitleMgr>(Process.Mode.Title);
            Set(title, "joyconName", "TitleMgr");
            Set(title, "pressStartCvsGrp", Node<CanvasGroup>("PressStart", title));
            // Sized by the enums' Max values, so every menu mode and extra mode has an item to
            // move to.
            Set(title, "titleMenu", Menu(title, "Menu", TitleMenu.MenuType.Nomal, (int)TitleMenu.MenuMode.Max));
            Set(title, "titleExMenu", Menu(title, "ExMenu", TitleMenu.MenuType.Extra, (int)TitleMenu.ExMenuMode.Max));
            Set(title, "movieBackImageObj", Node("MovieBack", title));
            Set(title, "movieScreenImageObj", Node("MovieScreen", title));
            Set(title, "menuModeCredit", Node<TitleMenuModeCredit>("Credit", title));
            Set(title, "menuModeAppExit", Node<TitleMenuModeAppExit>("AppExit", title));
            var fiction = Node<FictionImage>("Fiction", title);
            // One 1x1 sprite fills all three fiction slots, so whichever slot is picked, the Start
            // step can compare the shown sprite by identity.
            var blank = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            Set(fiction, "sprites", new List<Sprite> { blank, blank, blank });
            Set(fiction, "image", Node<Image>("Image", fiction));
            Set(title, "fictionImage", fiction);

            // Intro movie (no file: it ends at once), then press start with a title call from the voice bank.
            Proc.Transit(Process.Mode.Title);
            Assert.True(Until(() => Live != null));
            // Created after the title so that their input name wins while they run inside it.
            var option = SubManager(Process.Mode.Option);
            var load = SubManager(Process.Mode.Load);
            Assert.True(Until(() => Run == "press-start"));
            // Worked example: a call index of 0 means the cue name must begin with the name of the
            // idCHR value 1 followed by an underscore.
            int call = Get<int>(Live, "titleCallIdx");
            string voice = QualalinLib.Instance.adxcs.VOI.CueNameReauest;
            Assert.StartsWith(((PrjAssign.idCHR)(call + 1)).ToString() + "_", voice);
            Press(KeyCode.Return);
            Assert.True(Until(() => Run == "run"));
            Assert.Equal((int)TitleMenu.MenuMode.Start, MainMenu.menuMode);

            // Credit: an OK dialog, then back to the menu.
            MoveTo(MainMenu, (int)TitleMenu.MenuMode.Credit);
            Press(KeyCode.Return);
            Assert.Equal(PrjDialog.Message(PrjDialog.Msg.Credit), Answer(true));

            // AppExit: the exit confirm; No closes it and the menu goes on.
            MoveTo(MainMenu, (int)TitleMenu.MenuMode.AppExit);
            Press(KeyCode.Return);
            // The exit confirm is waited for before answering No, and afterwards no quit may have
            // been requested.
            Assert.True(Until(() => ExitConfirmManager.Instance.opened, 60));
            Assert.Equal(PrjDialog.Message(PrjDialog.Msg.ApplicationQuit), Answer(false));
            Assert.True(Until(() => !ExitConfirmManager.Instance.opened, 60));
            Assert.False(UnityHost.QuitRequested);

            // Option and Load run their set-active managers inside the title (no transit); Load starts a new game first.
            MoveTo(MainMenu, (int)TitleMenu.MenuMode.Option);
            Press(KeyCode.Return);
            Assert.True(Until(() => option.isActiveAndEnabled && Get<string>(option, "runmode") == "run"));
            Assert.False(option.TransitFlag);
            // PageDown backs out of the sub-manager; the wait also checks that input returns to
            // the title.
            Press(KeyCode.PageDown);
            Assert.True(Until(() => !option.gameObject.activeSelf && Joycon.ValidName == "TitleMgr"));
            // Marks the note so that a reset by Load's new-game start shows up as the name no
            // longer being X.
            QGame.gbal.note.lname = "X";
            MoveTo(MainMenu, (int)TitleMenu.MenuMode.Load);
            Press(KeyCode.Return);
            Assert.True(Until(() => load.isActiveAndEnabled && Get<string>(load, "runmode") == "run"));
            Assert.NotEqual("X", QGame.gbal.note.lname);
            Press(KeyCode.PageDown);
            Assert.True(Until(() => !load.gameObject.activeSelf && Joycon.ValidName == "TitleMgr"));
            Assert.Equal(Process.Mode.Title, Process.thisMode);

            // Extras: cancel goes back to the main menu; an extra leaves the title for its mode, with Title stacked.
            MoveTo(MainMenu, (int)TitleMenu.MenuMode.Omake);
            Press(KeyCode.Return);
            Assert.True(Until(() => Run == "ex_menu_run"));
            // Escape cancels the extras menu back to the main menu, and the following Return
            // reopens it from the same main-menu item.
            Press(KeyCode.Escape);
            Assert.True(Until(() => Run == "run"));
            Press(KeyCode.Return);
            Assert.True(Until(() => Run == "ex_menu_run"));
            MoveTo(Get<TitleMenu>(Live, "titleExMenu"), (int)TitleMenu.ExMenuMode.OmkEve);
            Press(KeyCode.Return);
            Assert.True(Until(() => Process.thisMode == Process.Mode.OmkEve && !Proc.isTransit));
            // Popd returns the mode pushed when the extra was entered and removes it, so the later
            // Start check sees only its own push.
            Assert.Equal(Process.Mode.Title, Process.Popd());

            // Back from the extra: straight into the extras menu on that item; then Start: the fiction notice,
            // the start chapter and ENTRY_00 queued, and on to Adv2.
            Proc.Transit(Process.Mode.Title);
            Assert.True(Until(() => Live != null && Run == "ex_menu_run"));
            Assert.Equal((int)TitleMenu.ExMenuMode.OmkEve, Get<TitleMenu>(Live, "titleExMenu").menuMode);
            Press(KeyCode.Escape);
            Assert.True(Until(() => Run == "run"));
            MoveTo(MainMenu, (int)TitleMenu.MenuMode.Start);
            Press(KeyCode.Return);
            var shown = Get<FictionImage>(Live, "fictionImage");
            // Start first shows the fiction notice; a second Return dismisses it and begins the
            // transit to Adv2.
            Assert.True(Until(() => shown.gameObject.activeSelf));
            Assert.Same(blank, Get<Image>(shown, "image").sprite);
            Press(KeyCode.Return);
            Assert.True(Until(() => Process.thisMode == Process.Mode.Adv2 && !Proc.isTransit));
            // The new game queues ENTRY_00 with Proceed as the mode after the script, takes
            // chapter and year from the progress row, and sets the event character to NON.
            Assert.Equal("ENTRY_00", QGame.gbal.adv2.scriptInf.scriptName);
            Assert.Equal(Process.Mode.Proceed, QGame.gbal.adv2.scriptEnv.nextMode);
            Assert.Equal(PrjAssign.Chapter.CHAP_01, QGame.gbal.note.chapter);
            Assert.Equal(PrjAssign.Year.BUN4, QGame.gbal.note.year);
            Assert.Equal(PrjAssign.idCHR.NON, QGame.gbal.note.eventcid);
            // Title is pushed again when leaving for Adv2, as with the extra.
            Assert.Equal(Process.Mode.Title, Process.Popd());
        }
    }
}
