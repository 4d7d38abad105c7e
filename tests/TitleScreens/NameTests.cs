/*
 * Drives the name-entry screen in Japanese and then in English. The test builds a NameMgr template
 * with two name fields and a finish entry, transits into Name mode, and edits the fields through
 * the live clone. It then checks the confirm dialog, the voice request and where the names are
 * written. The helpers read the clone's private fields, so they hold only after Enter has brought
 * it to its run state.
 */
using System.Collections.Generic;
using Qualalin.Game;
using Qualalin.Lib;
using Qualalin.Name;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Qualalin.Tests.TitleScreens.ScreenWorld;

namespace Qualalin.Tests.TitleScreens
{
    public class NameTests : HostTest
    {
        /// <summary>
        /// Builds one name field: an info object under the manager, an input-field child with its
        /// Text, a back link, a cursor and a maxlen of 6. The screen turns maxlen into the field's
        /// character limit, which the test asserts is 6 in Japanese and 12 in English.
        /// </summary>
        static NameInputInfo Field(NameMgr mgr, NameMgrBase.InputType type, string objName)
        {
            var info = Node<NameInputInfo>(type + "Info", mgr);
            var field = Node(objName, info, typeof(RectTransform), typeof(NameInputField), typeof(FixInputFieldCaret));
            var text = Node<Text>("Text", field.GetComponent<NameInputField>());
            field.GetComponent<NameInputField>().textComponent = text;
            Set(info, "mgrbase", mgr);
            info.selectedObj = field;
            info.InputType = type;
            info.inputField = field.GetComponent<NameInputField>();
            info.cursorParent = Node<RectTransform>("Cursor", info);
            info.maxlen = 6;
            return info;
        }

        static NameMgr Live { get { return GameObject.Find("NameMgr")?.GetComponent<NameMgr>(); } }
        /// <summary>
        /// Indexes the live info list by the enum's integer value, so the list set up in the test
        /// must keep the order LName, FName, a null slot, then Finish.
        /// </summary>
        static NameInputInfo Info(NameMgrBase.InputType type) { return Get<List<NameInputInfo>>(Live, "infos")[(int)type]; }
        static InputField Box(NameMgrBase.InputType type) { return Info(type).inputField; }

        /// <summary>Enters the name screen and closes its opening dialog; returns that dialog's text.</summary>
        static string Enter()
        {
            Proc.Transit(Process.Mode.Name);
            // The manager is a clone made by the transit, so it is polled until it exists and its
            // run mode reads run before the opening dialog is answered.
            Assert.True(Until(() => Live != null && Get<string>(Live, "runmode") == "run"));
            return Answer(true);
        }

        /// <summary>Ends editing in the focused field with Enter, moves to the finish button and presses it.</summary>
        static void Finish()
        {
            Input.inputString = "\n";
            Press(KeyCode.Return);
            Press(KeyCode.DownArrow);
            // Guards that one Down press reached the finish entry; otherwise the final Return
            // would act on a name field.
            Assert.Equal(NameMgrBase.InputType.Finish, Get<NameMgrBase.InputType>(Live, "inputCurrent"));
            Press(KeyCode.Return);
        }

        [Fact]
        public void NameEntryStripsSpacesRefusesAnEmptyFieldSwapsEnglishAndWritesTheNames()
        {
            Boot();
            // Adds the voice-id entry for HIJ that the voice-table name later in the test relies
            // on.
            QGame.gamedata.vid.Add(new UsrDef.Enums { Key = "VID_HIJ", Value = (int)PrjAssign.idCHR.HIJ });
            // Proceed is the goto mode, so a landing manager must exist for the transit after
            // confirmation to complete.
            Target(Process.Mode.Proceed);
            var name = Template<NameMgr>(Process.Mode.Name);
            Set(name, "joyconName", "NameMgr");
            Set(name, "gotoMode", Process.Mode.Proceed);
            Set(name, "backMode", Process.Mode.Title);
            var finish = Node<NameInputInfo>("FinishInfo", name);
            finish.InputType = NameMgrBase.InputType.Finish;
            finish.selectedObj = Node("FinishButton", name, typeof(Button));
            finish.cursorParent = Node<RectTransform>("FinishCursor", name);
            Set(name, "finishcursorParent", finish.cursorParent);
            Set(name, "infos", new List<NameInputInfo>
                { Field(name, NameMgrBase.InputType.LName, "InputFieldL"), Field(name, NameMgrBase.InputType.FName, "InputFieldF"), null, finish });
            Set(name, "cursorObj", Node("Cursor", name));
            Set(name, "helpObjs", new List<GameObject> { Node("HelpField", name), Node("HelpFinish", name) });

            // Japanese: the defaults, the limit, spaces stripped as the field changes.
            Assert.Equal(PrjDialog.Message(PrjDialog.Msg.NameStart), Enter());
            Assert.Equal("桜庭", Box(NameMgrBase.InputType.LName).text);
            Assert.Equal("鈴花", Box(NameMgrBase.InputType.FName).text);
            Assert.Equal(6, Box(NameMgrBase.InputType.LName).characterLimit);
            // Mixes a half-width and a full-width space; calling the change handler directly
            // strips both, leaving the two-character name.
            Box(NameMgrBase.InputType.LName).text = "土 方　";
            Info(NameMgrBase.InputType.LName).OnValueChanged(Info(NameMgrBase.InputType.LName));
            Assert.Equal("土方", Box(NameMgrBase.InputType.LName).text);

            // An empty given name: the finish button does nothing.
            Box(NameMgrBase.InputType.FName).text = "";
            Finish();
            UnityHost.RunFrames(10);
            Assert.Equal(0, CmnDialog.Instance.GetCount());
            Assert.Equal(Process.Mode.Name, Process.thisMode);

            // A name from the voice table: its voice, the confirm dialog, the names written, on to the goto mode.
            Box(NameMgrBase.InputType.FName).text = "歳三";
            // Focus is still on the finish entry from the previous Finish call, so one Return
            // submits again.
            Press(KeyCode.Return);
            Assert.Equal("HIJ_0234_0047", QualalinLib.Instance.adxcs.VOI.CueNameReauest);
            Assert.Contains("［土方 歳三］", Answer(true));
            // Answering yes starts the transit; waiting until it has ended ensures the names are
            // written before they are read.
            Assert.True(Until(() => Process.thisMode == Process.Mode.Proceed && !Proc.isTransit));
            Assert.Equal("土方", QGame.gbal.note.lname);
            Assert.Equal("歳三", QGame.gbal.note.fname);
            Assert.Equal("土方", QGame.rdev.lname);
            Assert.Equal("歳三", QGame.rdev.fname);

            // English: given name shown first, a doubled letters-only limit, stored family name first.
            QGame.penv.options.LanguageMode = Language.Mode.En;
            Assert.Equal(PrjDialog.Message(PrjDialog.Msg.NameStart), Enter());
            // Here the LName box shows Suzuka, which is stored as fname, while FName's Sakuraba
            // becomes lname.
            Assert.Equal("Suzuka", Box(NameMgrBase.InputType.LName).text);
            Assert.Equal("Sakuraba", Box(NameMgrBase.InputType.FName).text);
            Assert.Equal(12, Box(NameMgrBase.InputType.LName).characterLimit);
            Assert.Equal(InputField.ContentType.Alphanumeric, Box(NameMgrBase.InputType.LName).contentType);
            Finish();
            Assert.Contains("[Suzuka Sakuraba]", Answer(true));
            Assert.True(Until(() => Process.thisMode == Process.Mode.Proceed && !Proc.isTransit));
            Assert.Equal("Sakuraba", QGame.gbal.note.lname);
            Assert.Equal("Suzuka", QGame.gbal.note.fname);
        }
    }
}
