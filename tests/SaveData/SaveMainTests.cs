/*
 * Runs SaveMain's coroutines on a booted game through Rig.Run and checks what survives a round
 * trip through the two encrypted files. savedata0.enc holds the system data (flags, branches,
 * options), and savedata1.enc holds the global data (story notes, quick and auto rings). Each test
 * first runs CoStartup, which has created both files by the time it ends. Memory is then reset
 * with InitData, so the values asserted afterwards can only come from disk. The damage tests
 * corrupt or cut a file, run CoStartup again and answer its dialogs by pressing Return.
 */
using System.Collections.Generic;
using System.IO;
using Qualalin.Game;
using Qualalin.Lib;
using UnityEngine;
using Xunit;

namespace Qualalin.Tests.SaveData
{
    public class SaveMainTests : HostTest
    {
        static string File0 => Path.Combine(Application.persistentDataPath, "savedata0.enc");
        static string File1 => Path.Combine(Application.persistentDataPath, "savedata1.enc");

        [Fact]
        public void StartupCreatesBothFilesAndAStorySlotComesBack()
        {
            var game = Rig.Boot(story: true);
            var sm = game.saveMain;
            Rig.Run(sm.CoStartup());
            Assert.True(sm.startuped);
            Assert.True(File.Exists(File0) && File.Exists(File1));

            game.gbal.note.lname = "山田"; game.gbal.note.fname = "花子";
            game.gbal.note.chapter = PrjAssign.Chapter.CHAP_05;
            game.gbal.gflag.Set(7);
            // Slot 3 receives the current global note and flags; the same index is read back from
            // ndat.note[3] below.
            Rig.Run(sm.CoSaveGlobalData(3));
            Assert.True(sm.SuccessedSaveGLobalData());

            // Both in-memory copies are reset, so the name, chapter and flag asserted next must
            // come from the file.
            game.gbal.InitData();
            game.ndat.InitData();
            // CoFirstLoad restores the per-slot notes in ndat. The global data for slot 3 reaches
            // gbal only through CoLoadGlobalData below.
            Rig.Run(sm.CoFirstLoad());
            Assert.Equal("山田", game.ndat.note[3].lname);
            Assert.Equal(PrjAssign.Chapter.CHAP_05, game.ndat.note[3].chapter);
            Rig.Run(sm.CoLoadGlobalData(3));
            Assert.True(sm.SuccessedLoadGLobalData());
            Assert.Equal(("山田", "花子", PrjAssign.Chapter.CHAP_05), (game.gbal.note.lname, game.gbal.note.fname, game.gbal.note.chapter));
            Assert.True(game.gbal.gflag.Get(7));
            // Flag 8 was never set. This checks that the load turns on no neighbouring bit.
            Assert.False(game.gbal.gflag.Get(8));
            // The loaded first name also reaches rdev, one of the objects that story: true adds.
            Assert.Equal("花子", game.rdev.fname);
        }

        [Fact]
        public void SystemSaveBringsBackFlagsBranchesAndOptions()
        {
            var game = Rig.Boot();
            var sm = game.saveMain;
            Rig.Run(sm.CoStartup());
            var penv = game.penv;
            // Each entry has an unset neighbour (12 and 13, 4000 and 4001) that is checked after
            // the load, so a shifted index would show.
            penv.scripts.Set(12);
            penv.txtmsgs.Set(4000);
            penv.minidrama.Set(2);
            // A branch is a label plus two numbers. Only (3, 1) is set, so (3, 0) must read false
            // after the load.
            penv.branchs.Set("S_CT01_0", 3, 1);
            penv.options.MsgSkipMode = Options.OP_SKIP_MODE.FORCE;
            penv.options.LanguageMode = Language.Mode.Tw;
            penv.options.BgmVolume = 0.3f;
            // Only index 5 is turned off. Index 4, left alone, must read true after InitData and
            // the load.
            penv.options.ChrOutput[5] = false;
            Rig.Run(sm.CoSaveSystemData());

            penv.scripts.InitData(); penv.txtmsgs.InitData(); penv.minidrama.InitData(); penv.branchs.InitData();
            penv.options.InitData();
            Rig.Run(sm.CoLoadSystemData());
            Assert.True(penv.scripts.Get(12) && penv.txtmsgs.Get(4000) && penv.minidrama.Get(2));
            Assert.False(penv.scripts.Get(13) || penv.txtmsgs.Get(4001));
            Assert.True(penv.branchs.Get("S_CT01_0", 3, 1));
            Assert.False(penv.branchs.Get("S_CT01_0", 3, 0));
            Assert.Equal((Options.OP_SKIP_MODE.FORCE, Language.Mode.Tw, 0.3f), (penv.options.MsgSkipMode, penv.options.LanguageMode, penv.options.BgmVolume));
            Assert.False(penv.options.ChrOutput[5]);
            Assert.True(penv.options.ChrOutput[4]);
        }

        [Fact]
        public void QuickAndAutoRingsRotateAndTheNewestQuickComesBack()
        {
            var game = Rig.Boot(story: true);
            var sm = game.saveMain;
            Rig.Run(sm.CoStartup());
            Assert.False(sm.ExistLastedQuickData());

            // eleven quick saves on a ring of ten: the last one lands on the first slot again
            for (int i = 0; i <= game.SaveDataPageMax; i++)
            {
                game.gbal.note.playtime = 0;
                // Names Q0 to Q10 mark which save sits in each slot of the ring.
                game.gbal.note.lname = "Q" + i;
                Rig.Run(sm.CoQuickAndAutoSave(SaveMain.QuickAutoType.Quick));
                Assert.True(sm.ResultQuickAndAuto);
            }
            // After eleven saves the index is 0. Saves fill slots 0 to 9, then the eleventh wraps
            // to 0, so the index names the slot written last.
            Assert.Equal(0, game.ndat.playenv.quickSaveIndex);
            game.gbal.note.lname = "A0";
            Rig.Run(sm.CoQuickAndAutoSave(SaveMain.QuickAutoType.Auto));
            // One auto save also leaves autoSaveIndex at 0, the slot it wrote.
            Assert.Equal(0, game.ndat.playenv.autoSaveIndex);

            game.gbal.InitData();
            Rig.Run(sm.CoFirstLoad());
            Assert.Equal(0, game.ndat.playenv.quickSaveIndex);
            Assert.Equal("Q10", game.ndat.note[game.QuickSaveDataOfs].lname);
            // Q9 at offset 9 shows the ring filled in order before wrapping onto slot 0.
            Assert.Equal("Q9", game.ndat.note[game.QuickSaveDataOfs + 9].lname);
            Assert.Equal("A0", game.ndat.note[game.AutoSaveDataOfs].lname);
            Assert.True(sm.ExistLastedQuickData());
            // quickGbal holds the newest quick save apart from gbal. gbal keeps its reset name
            // until LoadLastedQuickData copies the save in.
            Assert.Equal("Q10", game.quickGbal.note.lname);
            Assert.NotEqual("Q10", game.gbal.note.lname);
            Assert.True(sm.LoadLastedQuickData());
            Assert.Equal("Q10", game.gbal.note.lname);
        }

        [Fact]
        public void DamagedFilesAreReportedBrokenAndRecreated()
        {
            var game = Rig.Boot();
            var sm = game.saveMain;
            Rig.Run(sm.CoStartup());
            game.penv.scripts.Set(3);
            Rig.Run(sm.CoSaveSystemData());

            // a changed byte inside the system data, and a global file cut after its salt and IV
            var bytes = File.ReadAllBytes(File0);
            // Offset 32 skips the salt and IV, so the flipped bits fall 20000 bytes into the
            // encrypted system data.
            bytes[32 + 20000] ^= 0x5a;
            File.WriteAllBytes(File0, bytes);
            File.WriteAllBytes(File1, File.ReadAllBytes(File1)[..32]);
            StartupReportsBothBrokenAndRecreated(sm);
            // The recreated system file must not equal the damaged bytes written above.
            Assert.NotEqual(bytes, File.ReadAllBytes(File0));
            // The file is longer than SaveNotesSize, which shows a full file replaced the cut
            // 32-byte one.
            Assert.True(new FileInfo(File1).Length > game.SaveNotesSize);

            // the recreated file holds the system data in memory and loads clean
            game.penv.scripts.InitData();
            // Reading systemDataBuff straight into penv skips CoLoadSystemData and its dialogs.
            // Flag 3 from before the damage comes back.
            Assert.Equal(SaveLoad.ErrorCode.None, sm.saveload.LoadNonDialog(SaveLoad.SlotNo.System));
            Assert.True(game.penv.ReadByte(SaveLoad.systemDataBuff));
            Assert.True(game.penv.scripts.Get(3));
        }

        [Fact]
        public void GarbageSystemFileAndAChangedNotesByteAreReportedBrokenAndRecreated()
        {
            var game = Rig.Boot();
            var sm = game.saveMain;
            Rig.Run(sm.CoStartup());

            // 3,000 random bytes do not decrypt; a changed byte in the notes block decrypts but does not deserialize
            var garbage = new byte[3000];
            // The fixed seed gives the same garbage on every run.
            new System.Random(17).NextBytes(garbage);
            File.WriteAllBytes(File0, garbage);
            var global = File.ReadAllBytes(File1);
            global[32 + 1000] ^= 0x5a;
            File.WriteAllBytes(File1, global);
            StartupReportsBothBrokenAndRecreated(sm);
            Assert.Equal(SaveLoad.ErrorCode.None, sm.saveload.LoadNonDialog(SaveLoad.SlotNo.System));
            Assert.Equal(SaveLoad.ErrorCode.None, sm.saveload.LoadNonDialog(SaveLoad.SlotNo.Global));
            // ReadBinaryData must succeed into ndat, so the recreated global file deserializes and
            // does not just decrypt.
            Assert.True(QualalinGame.ReadBinaryData(SaveLoad.globalDataBuff, ref game.ndat));
        }

        /// <summary>Runs the routine, answering each dialog with Return; gives the messages shown.</summary>
        static HashSet<string> RunAnsweringDialogs(System.Collections.IEnumerator routine)
        {
            var shown = new HashSet<string>();
            // Counts the frames that had at least one dialog open. It is shared across dialogs, so
            // answering alternates with recording.
            int n = 0;
            Rig.Run(routine, () =>
            {
                var open = Rig.Dialogs();
                shown.UnionWith(open);
                // Return is pressed only on every second frame with a dialog open. Each dialog's
                // text is recorded on a frame before the press answers it.
                if (open.Count > 0 && ++n % 2 == 0) Input.HostPressKey(KeyCode.Return);
            });
            return shown;
        }

        static void StartupReportsBothBrokenAndRecreated(SaveMain sm)
        {
            // The four messages need only appear at some point during startup. shown is a set, so
            // order and repeats are not checked.
            var shown = RunAnsweringDialogs(sm.CoStartup());
            Assert.Contains(PrjDialog.Message(PrjDialog.Msg.AutoSaveSystemBroken), shown);
            Assert.Contains(PrjDialog.Message(PrjDialog.Msg.AutoSaveSystemCreateOk), shown);
            Assert.Contains(PrjDialog.Message(PrjDialog.Msg.AutoSaveGlobalBroken), shown);
            Assert.Contains(PrjDialog.Message(PrjDialog.Msg.AutoSaveGlobalCreateOk), shown);
        }

        [Fact]
        public void SystemFileCutAfterItsSaltAndIvIsReportedBrokenAndRecreated()
        {
            var game = Rig.Boot();
            var sm = game.saveMain;
            Rig.Run(sm.CoStartup());

            // decrypts to an all-zero buffer, whose header counts are not valid
            File.WriteAllBytes(File0, File.ReadAllBytes(File0)[..32]);
            // Only the system file is cut here, so only the system messages are asserted.
            var shown = RunAnsweringDialogs(sm.CoStartup());
            Assert.Contains(PrjDialog.Message(PrjDialog.Msg.AutoSaveSystemBroken), shown);
            Assert.Contains(PrjDialog.Message(PrjDialog.Msg.AutoSaveSystemCreateOk), shown);
            // A length above 32 bytes means a full file replaced the cut one.
            Assert.True(new FileInfo(File0).Length > 32);
        }

        [Fact]
        public void BranchesPastTheRecordSizeKeepTheSystemSaveLoadable()
        {
            var game = Rig.Boot();
            var sm = game.saveMain;
            Rig.Run(sm.CoStartup());
            var penv = game.penv;
            penv.scripts.Set(12);
            penv.options.BgmVolume = 0.3f;
            // about 48 KB of labels, past the 32 KB branch record
            for (int i = 0; i < 3000; i++) penv.branchs.Set("S_CT01_0", i, 1);
            // About 3000 labels overflow the branch record. The scripts and options saved
            // alongside must still load below.
            Rig.Run(sm.CoSaveSystemData());

            penv.scripts.InitData(); penv.branchs.InitData(); penv.options.InitData();
            // Dialogs are answered in case the load raises any. Which ones appear is not asserted.
            RunAnsweringDialogs(sm.CoLoadSystemData());
            Assert.True(penv.scripts.Get(12));
            Assert.Equal(0.3f, penv.options.BgmVolume);
            // Label 0 survives but 2999 does not. The record keeps the earliest labels and drops
            // those past its size.
            Assert.True(penv.branchs.Get("S_CT01_0", 0, 1));
            Assert.False(penv.branchs.Get("S_CT01_0", 2999, 1));
        }
    }
}
