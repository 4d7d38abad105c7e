/*
 * Builds a main menu by hand, with one UI item and one item component for each MenuType, and
 * drives it with simulated keys inside Adv2 mode. The test covers quick save, both answers to the
 * quick-load prompt, auto save under the option setting and cancel. It checks the files on disk,
 * the slot index, the alert objects and the mode Process lands in. Choose waits until the menu
 * takes input, then presses Up or Down until selectIndex equals the wanted type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Qualalin.Common;
using Qualalin.Game;
using Qualalin.Lib;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Qualalin.Tests.TitleScreens.ScreenWorld;

namespace Qualalin.Tests.TitleScreens
{
    public class MainMenuTests : HostTest
    {
        /// <summary>
        /// BuildMenu takes ItemTypes[(int)t] for each enum value, so this order must match
        /// MenuType.
        /// </summary>
        static readonly Type[] ItemTypes =
        {
            typeof(MainMenuItemDictionary), typeof(MainMenuItemQLoad), typeof(MainMenuItemQSave), typeof(MainMenuItemLoad), typeof(MainMenuItemSave),
            typeof(MainMenuItemOption), typeof(MainMenuItemManual), typeof(MainMenuItemTitle), typeof(MainMenuItemOmkEve),
        };

        static MainMenu BuildMenu()
        {
            return Make<MainMenu>("MainMenu", menu =>
            {
                Set(menu, "language", Node<Language>("Language", menu));
                var ui = Node("Ui", menu);
                Set(menu, "uiObj", ui);
                var mmu = Node("MainMenuUi", ui, typeof(MainMenuUi)).GetComponent<MainMenuUi>();
                Set(menu, "mainMenuUi", mmu);
                Set(mmu, "uiBackObj", Node("Back", mmu));
                Set(mmu, "uiWindow", Node<MainMenuUiWindow>("Window", mmu));
                Set(mmu, "inCanvasGrp", Node<CanvasGroup>("In", mmu));
                Set(mmu, "outCanvasGrp", Node<CanvasGroup>("Out", mmu));
                var body = Node("Body", mmu);
                Set(mmu, "uiObj", body);
                var cursorParent = Node("CursorParent", body);
                Set(mmu, "cursorParentObj", cursorParent);
                Set(mmu, "cursorObj", Node("Cursor", cursorParent));
                var uiItems = new List<MainMenuUiItem>();
                var items = new List<MainMenuItemBase>();
                // Items are added in enum order, so each list index equals (int)t, the value
                // selectIndex and Choose compare against.
                foreach (MainMenuUi.MenuType t in Enum.GetValues(typeof(MainMenuUi.MenuType)))
                {
                    var uiItem = Node(t.ToString(), body, typeof(RectTransform), typeof(Button), typeof(MainMenuUiItem)).GetComponent<MainMenuUiItem>();
                    // Every UI item gets all three looks, each an info object with its own Text
                    // child.
                    foreach (var look in new[] { "nonactiveItem", "activeItem", "disableItem" })
                    {
                        var info = Node<MainMenuUiItemInfo>(look, uiItem);
                        Set(info, "text", Node<Text>("Text", info));
                        Set(uiItem, look, info);
                    }
                    Set(uiItem, "menuName", t.ToString());
                    Set(uiItem, "button", uiItem.GetComponent<Button>());
                    uiItems.Add(uiItem);
                    var item = (MainMenuItemBase)Node(t + "Item", mmu, ItemTypes[(int)t]).GetComponent(ItemTypes[(int)t]);
                    Set(item, "mainMenuUi", mmu);
                    items.Add(item);
                }
                Set(mmu, "uiItems", uiItems);
                Set(mmu, "items", items);
                // The alerts start hidden; a visible quick or auto alert is how the test sees a
                // save under way.
                foreach (var alert in new[] { "quickAlertRectTs", "autoAlertRectTs", "nodataAlertRectTs" })
                {
                    var rect = Node<RectTransform>(alert, menu);
                    rect.gameObject.SetActive(false);
                    Set(menu, alert, rect);
                }
                Set(menu, "alertEndPos", new Vector2(400, 0));
                Set(menu, "alertDuration", 0.25f);
                Set(menu, "helpObjs", new List<GameObject> { Node("Help0", menu), Node("Help1", menu), Node("Help2", menu) });
            });
        }

        static MainMenuUi Ui { get { return Get<MainMenuUi>(MainMenu.Instance, "mainMenuUi"); } }
        static int Selected { get { return Get<int>(Ui, "selectIndex"); } }
        /// <summary>
        /// Input counts as open only while Joycon is routed to MainMenuUi and enabled, the UI is
        /// active and no item is already picked.
        /// </summary>
        static bool Selecting() { return Joycon.ValidName == "MainMenuUi" && Joycon.enabled && Ui.isActiveAndEnabled && !Get<bool>(Ui, "selected"); }

        static void Choose(MainMenuUi.MenuType t)
        {
            Assert.True(Until(Selecting));
            while (Selected != (int)t) Press(Selected < (int)t ? KeyCode.DownArrow : KeyCode.UpArrow);
            Press(KeyCode.Return);
        }

        [Fact]
        public void QuickSaveWritesTheQuickSlotAndQuickLoadAsksThenTransits()
        {
            Boot();
            Target(Process.Mode.Adv2);
            Target(Process.Mode.Quick);
            Proc.Transit(Process.Mode.Adv2);
            Assert.True(Until(() => Process.thisMode == Process.Mode.Adv2 && !Proc.isTransit));
            var menu = BuildMenu();
            menu.uiType = MainMenu.UiType.Adv;
            // Name A marks the state the quick save writes. The name is changed to B before
            // loading, so A appearing again shows the load took place.
            QGame.gbal.note.lname = "A";
            bool canceled = false;
            Proc.StartCoroutine(menu.CoMenuStart(() => canceled = true));

            // Quick save: the alert slides in, the system and global files are written, the menu takes input again.
            var alert = Get<RectTransform>(menu, "quickAlertRectTs");
            Choose(MainMenuUi.MenuType.QSave);
            Assert.True(Until(() => alert.gameObject.activeSelf && menu.IsSaving, 60));
            Assert.True(Until(() => !menu.IsSaving && Selecting()));
            // Once saving ends, the alert is hidden again and the menu is back to accepting input.
            Assert.False(alert.gameObject.activeSelf);
            Assert.True(QGame.saveMain.ResultQuickAndAuto);
            // The first quick save on a fresh ring lands in slot 0.
            Assert.Equal(0, QGame.ndat.playenv.quickSaveIndex);
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "savedata0.enc")));
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "savedata1.enc")));

            // Quick load: No keeps the game as it is; Yes loads the slot, closes the menu and transits to Quick.
            QGame.gbal.note.lname = "B";
            Choose(MainMenuUi.MenuType.QLoad);
            // Answer's result must be the quick-load confirmation text. No leaves the name at B.
            Assert.Equal(PrjDialog.Message(PrjDialog.Msg.QuickLoadConfirm), Answer(false));
            Assert.Equal("B", QGame.gbal.note.lname);
            Choose(MainMenuUi.MenuType.QLoad);
            Answer(true);
            Assert.True(Until(() => Process.thisMode == Process.Mode.Quick && !Proc.isTransit));
            Assert.Equal("A", QGame.gbal.note.lname);
            // loadmode records Adv2, the mode the quick save was made in.
            Assert.Equal(Process.Mode.Adv2, QGame.gbal.note.loadmode);
            // The menu UI is hidden, but the cancel callback was not called: loading leaves the
            // menu without going through cancel.
            Assert.False(Get<GameObject>(menu, "uiObj").activeSelf);
            Assert.False(canceled);

            // Auto save shows its alert only when the option allows the requested kind.
            QGame.penv.options.AutoSaveMode = Options.OP_AUTO_SAVE_MODE.BRANCH;
            int pre = 0, end = 0;
            // With the option at BRANCH, a SCENE request does nothing. IsSaving stays false, and
            // pre is still 0 when the BRANCH request raises it to 1.
            menu.AutoSave(Options.OP_AUTO_SAVE_MODE.SCENE, () => pre++, () => end++);
            Assert.False(menu.IsSaving);
            menu.AutoSave(Options.OP_AUTO_SAVE_MODE.BRANCH, () => pre++, () => end++);
            Assert.Equal(1, pre);
            Assert.True(Until(() => Get<RectTransform>(menu, "autoAlertRectTs").gameObject.activeSelf, 10));
            // end runs once, after the save has finished.
            Assert.True(Until(() => end == 1 && !menu.IsSaving));

            // Cancel closes the menu through its callback.
            Proc.StartCoroutine(menu.CoMenuStart(() => canceled = true));
            Assert.True(Until(Selecting));
            // Escape during selection closes the menu and calls the callback passed to
            // CoMenuStart.
            Press(KeyCode.Escape);
            Assert.True(Until(() => canceled));
        }
    }
}
