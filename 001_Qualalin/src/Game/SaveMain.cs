/*
 * Saves and loads two slots, System and Global, as Unity coroutines. Each run locks touch input,
 * shows progress and result dialogs, and polls SaveLoad's static busy and dialog state once per
 * frame. At startup each slot is checked in turn: a missing file gets default data, a broken one
 * is deleted and recreated, and an existing one is loaded and parsed. Later saves serialize the
 * in-memory objects held by QualalinGame.Instance and pass the bytes to SaveLoad. Quick and auto
 * saves rotate through a ring of Global indices without a progress dialog. SystemSaveData packs
 * its flag tables into one MD5-checked blob whose entry order is fixed by its constructor.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using Qualalin.Util;
using Qualalin.Lib;

namespace Qualalin.Game
{
    /*
        セーブ、ロードの仕組み

            読み込みは初めにすべて行われる。
            セーブはダイアログの処理を挟んで任意のタイミングで行われる。

            すなわち、各スロットの初めにユーザーデータはオンメモリであり、プロセスの中で上書きといった概念をもたない。　破壊的に更新されている。
    */
    public class SaveMain
    {
        /// <summary>
        /// Runs after the field initializers, so saveload gets the initial title, dirName and
        /// password. Reassigning those public fields after construction does not pass through this
        /// code again.
        /// </summary>
        public SaveMain(int iSystemDataSize, int iGlobalDataSize, int iGlobalDataMax, int iNotesDataSize)
        {
            saveload = new SaveLoad(iSystemDataSize, iGlobalDataSize, iGlobalDataMax, iNotesDataSize);
            saveload.title = title;
            saveload.dirName = dirName;
            saveload.Password = password;

            startuped = false;
        }
        /// <summary>
        /// Set by CoStartupChk. It is true only when the slot's file already existed and should be
        /// loaded rather than created.
        /// </summary>
        private bool startupChk;
        public SaveLoad saveload { get; private set; }

        public string title = Application.productName;
        public string dirName = "SAVEDATA";
        public string password = "PASSWORD_HERE_16";
        public float dialogWaitTime = 0.2f;

        public bool startuped { get; private set; }
        /// <summary>
        /// loaded and saved are indexed by the slot's integer value, so they only hold slots whose
        /// value is 0 or 1. CoLoad and CoSave clear the entry at start and set it true only on
        /// success.
        /// </summary>
        [SerializeField]
        bool[] loaded = new bool[2] { false, false };
        [SerializeField]
        bool[] saved = new bool[2] { false, false };
		/// <summary>
		/// Result of the latest CoNonDialogSave. CoQuickAndAutoSave clears it first, so a quick or
		/// auto save that exits early reads as false.
		/// </summary>
		[SerializeField]
		private bool resultQuickAndAuto = false;
        public bool ResultQuickAndAuto { get { return resultQuickAndAuto; } }

        /// <summary>
        /// システム、グローバル共通の初期化
        /// </summary>
        public void Init()
        {
            ClearMemory(SaveLoad.SlotNo.System);
            ClearMemory(SaveLoad.SlotNo.Global);
        }
        /// <summary>
        /// システム、グローバルそれぞれの中身クリア
        /// </summary>
        /// <param name="eSlotNo"></param>
        public void ClearMemory(SaveLoad.SlotNo eSlotNo)
        {
            // Only System and Global are handled; any other slot value changes nothing. For
            // Global, every entry of ndat.note is also reset through InitData, using the array
            // length read once before the loop.
            switch (eSlotNo)
            {
                case SaveLoad.SlotNo.System:
                    SaveLoad.ClearDataBuff(SaveLoad.SlotNo.System);
                    break;
                case SaveLoad.SlotNo.Global:
                    SaveLoad.ClearDataBuff(SaveLoad.SlotNo.Global);
                    int notesCount = QualalinGame.Instance.ndat.note.Length;
                    for (int i=0; i< notesCount;++i)
                    {
                        QualalinGame.Instance.ndat.note[i].InitData();
                    }
                    break;
            }
        }

        /// <summary>
        /// Shows a message for fWaitTime seconds, then closes it and waits until the close has
        /// finished. The dialog name arrives through a callback into a local, so Close and IsBusy
        /// name the dialog just shown. Ends by re-enabling touch input, which the save and load
        /// paths rely on.
        /// </summary>
        System.Collections.IEnumerator CoAutoWaitDialog(PrjDialog.Msg eMsg, float fWaitTime)
        {
            string dialog_name = "";

            yield return CmnDialog.CoShown(x => dialog_name = x, eMsg);
            yield return new WaitForSeconds(fWaitTime);
            CmnDialog.Close(dialog_name);

            // 滑らかな待ち
            while (CmnDialog.IsBusy(dialog_name))
                yield return null;

            // リジェクト抜けていると思う　同時関数も同じようにしちゃだめ
            TouchRejecter.Instance.Touch(true);
            TouchRejecter.Instance.Touch(true);
        }
        /// <summary>
        /// Recovery for a corrupt file. It waits for the player to confirm an Ok dialog and deletes
        /// the slot's file. It waits for SaveLoad to go idle, so the delete finishes before memory
        /// is reset, and then clears the slot's buffers. For Global, the whole note data object is
        /// also reinitialized, not only its entries.
        /// </summary>
        System.Collections.IEnumerator CoDataBroken(string szFuncName, SaveLoad.SlotNo eSlotNo, PrjDialog.Msg eMsg)
        {
            string dialog_name = "";

            yield return CmnDialog.CoShown(x => dialog_name = x, eMsg, CmnDialog.ButtonType.Ok, null, null);
            while (CmnDialog.IsBusy(dialog_name))
                yield return null;

            // ファイルを強制削除
            saveload.DeleteNonDialog(eSlotNo);
            while (SaveLoad.IsBusy())
            {
                yield return null;
            }
            ClearMemory(eSlotNo);
            if (eSlotNo == SaveLoad.SlotNo.Global)
            {
                QualalinGame.Instance.ndat.InitData();
            }
        }
        /// <summary>
        /// Writes a default file for the slot. System serializes whatever penv holds now. Global
        /// writes a zero-filled buffer of globalDataSize together with freshly reinitialized note
        /// data. Any other slot ends at once with no dialog.
        /// </summary>
        System.Collections.IEnumerator CoDataCreate(string szFuncName, SaveLoad.SlotNo eSlotNo)
        {
            bool bRes = false;
            string dialog_ing = "";
            string dialog_ret = "";
            float waittime = 0;

            byte[] abySaveData;
            byte[] abyNoteData;
            PrjDialog.Msg eMsgCreating;
            PrjDialog.Msg eMsgCreateOk;
            PrjDialog.Msg eMsgCreateNg;

            switch (eSlotNo)
            {
                case SaveLoad.SlotNo.System:
                    abySaveData = QualalinGame.Instance.penv.WriteByte();
                    abyNoteData = null;
                    eMsgCreating = PrjDialog.Msg.AutoSaveSystemCreating;
                    eMsgCreateOk = PrjDialog.Msg.AutoSaveSystemCreateOk;
                    eMsgCreateNg = PrjDialog.Msg.AutoSaveSystemCreateNg;
                    break;
                case SaveLoad.SlotNo.Global:
                    abySaveData = new byte[saveload.globalDataSize];
                    QualalinGame.Instance.ndat.InitData();
                    QualalinGame.WriteBinaryData(QualalinGame.Instance.ndat, out abyNoteData);
                    eMsgCreating = PrjDialog.Msg.AutoSaveGlobalCreating;
                    eMsgCreateOk = PrjDialog.Msg.AutoSaveGlobalCreateOk;
                    eMsgCreateNg = PrjDialog.Msg.AutoSaveGlobalCreateNg;
                    break;
                default:
                    yield break;
            }

            // The save is retried while SaveLoad still has a dialog open after an attempt. The
            // progress dialog appears only on the first pass, because dialog_ing is set then, and
            // bRes keeps the result of the last attempt.
            do
            {
                // マルチウィンドウオープン状態などは一時待つ
                while (SaveLoad.IsDialogOpen()) yield return null;

                // 試みの前にダイアログ
                if (string.IsNullOrEmpty(dialog_ing))
                    yield return CmnDialog.CoShown(x => dialog_ing = x, eMsgCreating);

                // セーブ開始（ここからbusyでつらい　他の処理をブロックする必要がある…）
                bRes = saveload.SaveNonDialog(abySaveData, abyNoteData, eSlotNo, 0);
                // waittime includes busy frames, so the progress dialog stays up at least
                // dialogWaitTime. With the default 0.2 and a save busy for 0.05 seconds, the next
                // loop pads about 0.15 seconds more.
                waittime = 0;
                while (SaveLoad.IsBusy())
                {
                    waittime += Time.deltaTime;
                    yield return null;
                }

                while (waittime < dialogWaitTime)
                {
                    waittime += Time.deltaTime;
                    yield return null;
                }
            } while(SaveLoad.IsDialogOpen( ));


            // 滑らかな待ち
            CmnDialog.Close(dialog_ing);
            while (CmnDialog.IsBusy(dialog_ing))
                yield return null;

            // Ok and Ng differ only in the message. Each shows for dialogWaitTime and waits until
            // its close completes.
            if (bRes)
            {
                yield return CmnDialog.CoShown(x => dialog_ret = x, eMsgCreateOk);
                yield return new WaitForSeconds(dialogWaitTime);
                CmnDialog.Close(dialog_ret);

                // 滑らかな待ち
                while (CmnDialog.IsBusy(dialog_ret))
                    yield return null;
            }
            else
            {
                yield return CmnDialog.CoShown(x => dialog_ret = x, eMsgCreateNg);
                yield return new WaitForSeconds(dialogWaitTime);
                CmnDialog.Close(dialog_ret);

                // 滑らかな待ち
                while (CmnDialog.IsBusy(dialog_ret))
                    yield return null;
            }

            yield return null;
        }

        // ユーザー操作から確保
        public IEnumerator CoSave(SaveLoad.SlotNo eSlotNo, int iDataIndex, bool bCompleteDialog=true)
        {
            // Save driven by the player. Touch input is locked for the run, the slot's saved flag
            // is cleared first so any failure leaves it false, and System shows its own progress
            // message.
            bool bRes = false;

            string szDialogName = "";
            float waittime = 0.0f;

            TouchRejecter.Instance.Touch(false);
            saved[(int)eSlotNo] = false;
            yield return null;

            // 試みの前にダイアログ
            yield return CmnDialog.CoShown(x => szDialogName = x, (eSlotNo == SaveLoad.SlotNo.System) ? PrjDialog.Msg.AutoSaveSystemSaving : PrjDialog.Msg.Saving);


            // セーブ開始
            switch (eSlotNo)
            {
                case SaveLoad.SlotNo.System:
                    bRes = saveload.SaveNonDialog( QualalinGame.Instance.penv.WriteByte(), null, eSlotNo, 0);
                    break;
                // Global first copies the current gbal.note into ndat.note[iDataIndex], so
                // iDataIndex must be a valid index into that array. Both the note collection and
                // gbal are then serialized and saved at that index.
                case SaveLoad.SlotNo.Global:
                    // ノート部分はちょっと気を付けて
                    QualalinGame.Instance.ndat.note[iDataIndex].ValueCopy(QualalinGame.Instance.gbal.note);

                    byte[] abyNoteData, abySaveData;
                    // GlobalSaveData　ノートデータ更新
                    QualalinGame.WriteBinaryData(QualalinGame.Instance.ndat, out abyNoteData);
                    // PrjGlobalSaveData　セーブデータ更新
                    QualalinGame.WriteBinaryData(QualalinGame.Instance.gbal, out abySaveData);

                    // いきなりできます
                    bRes = saveload.SaveNonDialog(abySaveData, abyNoteData, eSlotNo, iDataIndex);
                    break;
            }

            // busyの管理での待ち
            waittime = 0;
            // waittime accumulates busy frames, so the pad below only tops the dialog up to
            // dialogWaitTime.
            while (SaveLoad.IsBusy())
            {
                waittime += Time.deltaTime;
                yield return null;
            }


            // MessageBoxが上がってたら閉じるまで待つ（結果は失敗扱い）
            if (SaveLoad.IsDialogOpen())
            {
                // A SaveLoad dialog still open after the busy wait counts as failure, even when
                // SaveNonDialog returned true.
                while (SaveLoad.IsDialogOpen())
                    yield return null;
                bRes = false;
            }
            {
                // This braced block runs whether or not a dialog was open. The minimum display
                // time, the close and a result dialog therefore always follow.
                while (waittime < dialogWaitTime)
                {
                    waittime += Time.deltaTime;
                    yield return null;
                }

                // 滑りダイアログ終了の通知
                CmnDialog.Close(szDialogName);

                // 滑らかな待ち
                while (CmnDialog.IsBusy(szDialogName))
                    yield return null;
                yield return null;

                // 成功ダイアログ
                if (bRes)
                {
					// Only success sets saved, which SuccessedSaveGLobalData reads for Global. The
					// failure dialog is shown even when bCompleteDialog is false.
					saved[(int)eSlotNo] = true;
                    // オート、クイックは、ダイアログ出さない
                    if(bCompleteDialog == true)
                        yield return CoAutoWaitDialog(PrjDialog.Msg.SaveComplete, dialogWaitTime);
                }
                // 失敗ダイアログ
                else
                {
                    // この場合は見せる
                    yield return CoAutoWaitDialog(PrjDialog.Msg.SaveFailed, dialogWaitTime);
                }
            }

            // On a failure or a shown completion, CoAutoWaitDialog has already unlocked touch.
            // This line covers a silent success.
            TouchRejecter.Instance.Touch(true);
        }


        // ユーザー操作から確保
        public IEnumerator CoLoad(SaveLoad.SlotNo eSlotNo, int iDataIndex, bool bCompleteDialog=true)
        {
            // Load driven by the player. The slot's loaded flag is cleared first and set true only
            // after the bytes parse.
            bool bRes = false;

            // リジェクト抜けていると思う
            TouchRejecter.Instance.Touch(false);
            loaded[(int)eSlotNo] = false;
            yield return null;

            // あえてシステムならダイアログが出ない
            SaveLoad.ErrorCode eErrCode = saveload.LoadNonDialog(eSlotNo, 0);
            // LoadNonDialog is called with index 0 whatever iDataIndex is; iDataIndex only picks
            // which buffer LoadData parses later. The returned code, taken before this busy wait,
            // drives the switch.
            while (SaveLoad.IsBusy())
            {
                yield return null;
            }

            // ダイアログなしでエラーコード取得
            saveload.GetErrorCode(eSlotNo);
            switch (eErrCode)
            {
                // A missing file is a silent failure. No dialog is shown and loaded stays false.
                case SaveLoad.ErrorCode.NotFound:
                    // Firstload処理までいってくれるはず
                    bRes = false;

                    bCompleteDialog = false;
                    break;
                // A broken file, and in the default branch a file whose bytes fail to parse,
                // clears all dialogs and runs CoDataBroken, which deletes the file and resets
                // memory. bCompleteDialog is then forced false, so no load result dialog follows.
                case SaveLoad.ErrorCode.Broken:
                    CmnDialog.ClearAll();
                    yield return CoDataBroken("CoLoad(" + eSlotNo + ", " + iDataIndex + ", " + bCompleteDialog.ToString() + ")", eSlotNo, (eSlotNo == SaveLoad.SlotNo.System) ? PrjDialog.Msg.SystemSaveDataBroken : PrjDialog.Msg.GlobalSaveDataBroken);
                    bRes = false;

                    bCompleteDialog = false;
                    break;

                default:
                    // Any other error code is treated as readable data and parsed into the game
                    // objects.
                    bRes = LoadData(eSlotNo, iDataIndex);
                    if (!bRes)
                    {
                        CmnDialog.ClearAll();
                        yield return CoDataBroken("CoLoad(" + eSlotNo + ", " + iDataIndex + ", " + bCompleteDialog.ToString() + ")", eSlotNo, (eSlotNo == SaveLoad.SlotNo.System) ? PrjDialog.Msg.SystemSaveDataBroken : PrjDialog.Msg.GlobalSaveDataBroken);
                        bRes = false;
                        bCompleteDialog = false;
                    }
                    break;
            }

            yield return null;

            // 成功ダイアログ
            if (bRes)
            {
                // セーブも同じ
                loaded[(int)eSlotNo] = true;

                if (bCompleteDialog)
                    yield return CoAutoWaitDialog(PrjDialog.Msg.LoadComplete, dialogWaitTime);
            }
            // 失敗ダイアログ
            else
            {
                // Reassigned false even though it was cleared at the start. The NotFound and
                // Broken paths end here without a dialog.
                loaded[(int)eSlotNo] = false;
                if (bCompleteDialog)
                    yield return CoAutoWaitDialog(PrjDialog.Msg.LoadFailed, dialogWaitTime);
            }


            // リジェクト抜けると思う
            TouchRejecter.Instance.Touch(true);
        }

        /// <summary>
        /// Parses the buffer that SaveLoad filled into game objects and reports success. A
        /// loadedSize of 0 means nothing was read, so it fails at once.
        /// </summary>
        bool LoadData(SaveLoad.SlotNo eSlotNo, int iDataIndex)
        {
            if (SaveLoad.loadedSize == 0) return false;

            switch (eSlotNo)
            {
                case SaveLoad.SlotNo.System:
                    {
                        bool bRes;
                        // Any exception from parsing the system buffer, such as reading past its
                        // end, becomes a false result instead of escaping the coroutine.
                        try
                        {
                            bRes = QualalinGame.Instance.penv.ReadByte(SaveLoad.systemDataBuff);
                        }
                        catch (Exception)
                        {
                            bRes = false;
                        }
                        return bRes;
                    }
                case SaveLoad.SlotNo.Global:
                    // Index -1 parses the note collection into ndat. Any other index parses that
                    // save slot's buffer into gbal.
                    if (iDataIndex == -1)
                    {
                        byte[] abySaveData;
                        saveload.GetDataBuff(out abySaveData, SaveLoad.SlotNo.Global, -1);
                        bool bRes = QualalinGame.ReadBinaryData<NoteData>(abySaveData, ref QualalinGame.Instance.ndat);
                        return bRes;
                    }
                    else
                    {
                        byte[] abySaveData;
                        saveload.GetDataBuff(out abySaveData, SaveLoad.SlotNo.Global, iDataIndex);
                        bool bRes = QualalinGame.ReadBinaryData<PrjGlobalSaveData>(abySaveData, ref QualalinGame.Instance.gbal);
                        return bRes;
                    }
            }

            // Slots other than System and Global never parse.
            return false;
        }



        // システム、グローバルは、どちらでも使える
        System.Collections.IEnumerator CoStartupChk(SaveLoad.SlotNo eSlot)
        {
            // Repeats until SaveLoad reports no error for the slot, waiting out any open SaveLoad
            // dialog between passes.
            while (true)
            {
                // ファイルの存在チェック
                SaveLoad.ErrorCode ret = saveload.Exists(eSlot);
                // A missing file is created with default data and is not loaded afterwards,
                // because startupChk is false.
                if (ret == SaveLoad.ErrorCode.NotFound)
                {
                    yield return CoDataCreate("CoStartupChk.ExistNotFound(" + eSlot + ")", eSlot);
                    startupChk = false;
                }
                else if (ret == SaveLoad.ErrorCode.Broken)
                {
                    yield return CoDataBroken("CoStartupChk.ExistBroken(" + eSlot + ")", eSlot, (eSlot == SaveLoad.SlotNo.System) ? PrjDialog.Msg.AutoSaveSystemBroken : PrjDialog.Msg.AutoSaveGlobalBroken);
                    // If an error is still recorded for the slot after deletion, the loop waits
                    // for dialogs and re-checks existence instead of creating.
                    if (saveload.GetErrorCode(eSlot) != SaveLoad.ErrorCode.None)
                    {
                        while (SaveLoad.IsDialogOpen())
                        {
                            yield return null;
                        }
                        continue;
                    }
                    yield return CoDataCreate("CoStartupChk.ExistBroken(" + eSlot + ")", eSlot);
                    startupChk = false;
                }
                else if (ret == SaveLoad.ErrorCode.None)
                {
                    // An existing file marks the slot for loading below. A code other than the
                    // three checked here leaves startupChk as the previous pass set it.
                    yield return null;
                    startupChk = true;
                }

                // 立ち上がりチェックは非同期ダイアログだから、グダグダやって処理にたどり着く前にループを抜けるよ
                if (saveload.GetErrorCode(eSlot) == SaveLoad.ErrorCode.None) break;
                while (SaveLoad.IsDialogOpen())
                {
                    yield return null;
                }
                // ループ継続
            }

            // ここからシステムパートは厳しいの
            PrjDialog.Msg eBrokenMsg = (eSlot == SaveLoad.SlotNo.System) ? PrjDialog.Msg.AutoSaveSystemBroken : PrjDialog.Msg.AutoSaveGlobalBroken;
            PrjDialog.Msg eLoadedMsg = (eSlot == SaveLoad.SlotNo.System) ? PrjDialog.Msg.AutoSaveSystemLoaded : PrjDialog.Msg.AutoSaveGlobalLoaded;


            // スロット０（システム）は、ロード関係はノンダイアログで行えるから、ユーザー体感としては、セーブはNewData、直らなかったのロードは、終わらないように見える
            // 何のメッセージを採用するか
            if (startupChk)
            {
                // ロード
                SaveLoad.ErrorCode eErrCode = saveload.LoadNonDialog(eSlot);
                while (SaveLoad.IsBusy())
                {
                    yield return null;
                }
                // ダイアログなしでエラーコード取得
                saveload.GetErrorCode(eSlot);
                // The file is read and then parsed with index -1, which for Global means the note
                // collection. A missing, broken or unparsable file shows its message where needed
                // and is replaced with fresh default data. A successful load shows the loaded
                // message.
                switch (eErrCode)
                {
                    case SaveLoad.ErrorCode.NotFound:
                        // Firstload処理までいってくれるはず
                        yield return CoDataCreate("CoStartupChk(" + eSlot + ")", eSlot);
                        break;
                    case SaveLoad.ErrorCode.Broken:
                        yield return CoDataBroken("CoStartupChk(" + eSlot + ")", eSlot, eBrokenMsg);
                        yield return CoDataCreate("CoStartupChk(" + eSlot + ")", eSlot);
                        break;
                    default:
                        if (!LoadData(eSlot, -1))
                        {
                            yield return CoDataBroken("CoStartupChk(" + eSlot + ")", eSlot, eBrokenMsg);
                            yield return CoDataCreate("CoStartupChk(" + eSlot + ")", eSlot);
                        }
                        else
                        {
                            yield return CoAutoWaitDialog(eLoadedMsg, dialogWaitTime);
                        }
                        break;
                }
                yield return null;
            }
        }
        // 立ち上がりセーブチェック
        public IEnumerator CoStartup()
        {
            // Checks System before Global and sets startuped only after both finish. Touch is
            // locked here, but a loaded message inside a check unlocks it through CoAutoWaitDialog
            // before the final unlock.
            TouchRejecter.Instance.Touch(false);
            yield return null;

            yield return CoStartupChk(SaveLoad.SlotNo.System);

            yield return CoStartupChk(SaveLoad.SlotNo.Global);

            TouchRejecter.Instance.Touch(true);
            startuped = true;
        }

        // プロセスの中でのセーブ
        public IEnumerator CoSaveSystemData()
        {
            // Not an iterator, so runType is set as soon as this is called, before the returned
            // CoSave starts. A System save from here never shows the completion dialog.
            saveload.runType = SaveLoad.RunType.SaveSystem;
            return CoSave(SaveLoad.SlotNo.System, 0, false);
        }

        // システムデータのロード
        public IEnumerator CoLoadSystemData()
        {
            // Like CoSaveSystemData, runType is set at call time rather than when the coroutine
            // first advances.
            saveload.runType = SaveLoad.RunType.LoadSystem;

            return CoLoad(SaveLoad.SlotNo.System, 0, false);
        }
        // グローバルデータのセーブ
        public IEnumerator CoSaveGlobalData(int iDataIndex)
        {
            // This method is an iterator, so runType is set only on the first advance. System is
            // saved silently, and then the chosen Global index is saved with the completion
            // dialog.
            saveload.runType = SaveLoad.RunType.SaveGlobal;

            // セーブ前処理
            QualalinGame.Instance.SavePreprocess();

            yield return CoSave(SaveLoad.SlotNo.System, 0, false);
            yield return CoSave(SaveLoad.SlotNo.Global, iDataIndex, true);
        }
        /// <summary>
        /// Reflects only the latest Global save; the System save run by CoSaveGlobalData does not
        /// affect it.
        /// </summary>
        public bool SuccessedSaveGLobalData()
        {
            return saved[(int)SaveLoad.SlotNo.Global];
        }

        // グローバルデータのロード
        public IEnumerator CoLoadGlobalData(int iDataIndex)
        {
            saveload.runType = SaveLoad.RunType.LoadGlobal;

            yield return CoLoad(SaveLoad.SlotNo.Global, iDataIndex, true);
            // LoadPostprocess runs only after a Global load whose bytes parsed.
            if (SuccessedLoadGLobalData())
            {
                // ロード後処理
                QualalinGame.Instance.LoadPostprocess();
            }
        }
        public bool SuccessedLoadGLobalData()
        {
            return loaded[(int)SaveLoad.SlotNo.Global];
        }

        // 起動時のロード
        public IEnumerator CoFirstLoad()
        {
            // Clears both slots in memory, then loads System and the Global note collection (index
            // -1). No individual Global save slot is parsed here, and no result dialogs are shown.
            saveload.runType = SaveLoad.RunType.FirstLoad;

            ClearMemory(SaveLoad.SlotNo.System);
            ClearMemory(SaveLoad.SlotNo.Global);
            yield return null;

            yield return CoLoad(SaveLoad.SlotNo.System, 0, false);
            yield return CoLoad(SaveLoad.SlotNo.Global, -1, false);

        }

        public enum QuickAutoType
        {
            Quick,
            Auto,
            NoData
        }
        /// <summary>
        /// Maps quick or auto to a Global index: the type's offset plus its rotating position
        /// stored in ndat.playenv. NoData gives -1.
        /// </summary>
        private int QuickAndAutoDataIndx(QuickAutoType eQuickAutoType)
        {
            switch (eQuickAutoType)
            {
                case QuickAutoType.Quick:
                    return QualalinGame.Instance.QuickSaveDataOfs + QualalinGame.Instance.ndat.playenv.quickSaveIndex;
                case QuickAutoType.Auto:
                    return QualalinGame.Instance.AutoSaveDataOfs + QualalinGame.Instance.ndat.playenv.autoSaveIndex;
            }
            return -1;
        }
        /// <summary>
        /// Parses the current quick slot into quickGbal and leaves gbal untouched. The return value
        /// only says whether the parse worked, but the parsed copy stays in quickGbal.
        /// </summary>
        public bool ExistLastedQuickData()
        {
            int iQuickIndx = this.QuickAndAutoDataIndx(QuickAutoType.Quick);
            byte[] abySaveData;
            // これはクイックの保存用
            saveload.GetDataBuff(out abySaveData, SaveLoad.SlotNo.Global, iQuickIndx);
            bool bRes = QualalinGame.ReadBinaryData<PrjGlobalSaveData>(abySaveData, ref QualalinGame.Instance.quickGbal);
            return bRes;
        }
        // QuickLastのロードで事後処理
        // ロードの後は、セーブポイントの再読み込みと、ステート処理
        public bool LoadLastedQuickData()
        {
            // Same quick slot as ExistLastedQuickData, but parsed into gbal, replacing the current
            // global state.
            int iQuickIndx = this.QuickAndAutoDataIndx(QuickAutoType.Quick);
            byte[] abySaveData;
            // これはクイックの保存用
            saveload.GetDataBuff(out abySaveData, SaveLoad.SlotNo.Global, iQuickIndx);
            bool bRes = QualalinGame.ReadBinaryData<PrjGlobalSaveData>(abySaveData, ref QualalinGame.Instance.gbal);
            return bRes;
        }
        public IEnumerator CoQuickAndAutoSave(QuickAutoType eQuickAutoType, int iIndex=-1)
        {
            int iDataIndx = -1;
            resultQuickAndAuto = false;
            switch (eQuickAutoType)
            {
                case QuickAutoType.Quick:
                    saveload.runType = SaveLoad.RunType.QuickSave;

                    // The position advances before the index is computed, so each save lands in
                    // the next slot of the ring. For example, with SaveDataPageMax 3, position 2
                    // becomes 3 and wraps to 0. The position lives in ndat.playenv, which is
                    // serialized with the note data in the Global save below.
                    if (++QualalinGame.Instance.ndat.playenv.quickSaveIndex >= QualalinGame.Instance.SaveDataPageMax)
                    {
                        QualalinGame.Instance.ndat.playenv.quickSaveIndex = 0;
                    }
                    break;
                case QuickAutoType.Auto:
                    saveload.runType = SaveLoad.RunType.AutoSave;

                    if (++QualalinGame.Instance.ndat.playenv.autoSaveIndex >= QualalinGame.Instance.SaveDataPageMax)
                    {
                        QualalinGame.Instance.ndat.playenv.autoSaveIndex = 0;
                    }
                    break;
                default:
                    yield break;
            }
            iDataIndx = QuickAndAutoDataIndx(eQuickAutoType);
            // A negative index stops here, before the touch lock and any save, so
            // ResultQuickAndAuto stays false.
            if (iDataIndx < 0)
            {
                yield break;
            }

            // Records the current Process mode on the note before SavePreprocess and
            // serialization.
            QualalinGame.Instance.gbal.note.loadmode = Process.thisMode;

            // セーブ前処理
            QualalinGame.Instance.SavePreprocess();

            // System is saved before Global. ResultQuickAndAuto ends up holding the Global result,
            // because each CoNonDialogSave overwrites it on both of its paths.
            yield return QualalinGame.Instance.saveMain.CoNonDialogSave(SaveLoad.SlotNo.System, 0, false);
            yield return QualalinGame.Instance.saveMain.CoNonDialogSave(SaveLoad.SlotNo.Global, iDataIndx, false);
        }

        // ユーザー操作から確保
        IEnumerator CoNonDialogSave(SaveLoad.SlotNo eSlotNo, int iDataIndex, bool bCompleteDialog)
        {
            // Same steps as CoSave without the progress dialog or the saved flags; the outcome
            // goes to resultQuickAndAuto instead.
            bool bRes = false;

            float waittime = 0.0f;

            TouchRejecter.Instance.Touch(false);
            yield return null;

            // セーブ開始
            switch (eSlotNo)
            {
                case SaveLoad.SlotNo.System:
                    bRes = saveload.SaveNonDialog(QualalinGame.Instance.penv.WriteByte(), null, eSlotNo, 0);
                    break;
                case SaveLoad.SlotNo.Global:
                    // ノート部分はちょっと気を付けて
                    QualalinGame.Instance.ndat.note[iDataIndex].ValueCopy(QualalinGame.Instance.gbal.note);

                    byte[] abyNoteData, abySaveData;
                    // GlobalSaveData　ノートデータ更新
                    QualalinGame.WriteBinaryData(QualalinGame.Instance.ndat, out abyNoteData);
                    // PrjGlobalSaveData　セーブデータ更新
                    QualalinGame.WriteBinaryData(QualalinGame.Instance.gbal, out abySaveData);

                    // いきなりできます
                    bRes = saveload.SaveNonDialog(abySaveData, abyNoteData, eSlotNo, iDataIndex);
                    break;
            }

            // busyの管理での待ち
            waittime = 0;
            while (SaveLoad.IsBusy())
            {
                waittime += Time.deltaTime;
                yield return null;
            }

            // MessageBoxが上がってたら閉じるまで待つ
            if (SaveLoad.IsDialogOpen())
            {
                // An open SaveLoad dialog makes the result false and skips result dialogs
                // entirely, whereas CoSave still shows its failure dialog.
                while (SaveLoad.IsDialogOpen())
                {
                    yield return null;
                }
                resultQuickAndAuto = false;
            }
            else
            {
                while (waittime < dialogWaitTime)
                {
                    waittime += Time.deltaTime;
                    yield return null;
                }
                yield return null;

                // With bCompleteDialog false, as CoQuickAndAutoSave passes, success is silent and
                // only failure shows a dialog.
                resultQuickAndAuto = bRes;

                // 成功ダイアログ
                if (bRes)
                {
                    // オート、クイックは、ダイアログ出さない
                    if (bCompleteDialog == true)
                        yield return CoAutoWaitDialog(PrjDialog.Msg.SaveComplete, dialogWaitTime);
                }
                // 失敗ダイアログ
                else
                {
                    // この場合は見せる
                    yield return CoAutoWaitDialog(PrjDialog.Msg.SaveFailed, dialogWaitTime);
                }
            }

            // Unlocks touch input on every path, including silent success and the
            // dialog-interrupted path.
            TouchRejecter.Instance.Touch(true);
        }
    }

    //===================================================================================================
    //
    //      システム用のセーブデータだよ
    //
    //===================================================================================================
    /*
        とはいえ、グラフだけは、ここに持ってくる。　遷移しても残る情報を入れているイメージ
    */
    [Serializable]
    public class SystemSaveData
    {
        // 基本データ
        private const int LENGTH_PADDING = -1;        // パディング情報
        /// <summary>
        /// Byte length of the MD5 digest stored at the start of the blob, which matches MD5's
        /// 16-byte output.
        /// </summary>
        private const int HASH_VALUE_SIZE = 16;       // ハッシュ長さ

        // FlagRecordのプログラム上での最大数
        public const int PENV_GRAPHEG_MAX = 199;
        /// <summary>
        /// Each MAX is paired with the BUFSIZE of the same name in the constructor. ADDCONT has a
        /// maximum of 0 but still gets a 0x40 buffer, and script2 reuses the SCRIPTS pair.
        /// </summary>
        public const int PENV_GRAPHBG_MAX = 562;
        public const int PENV_SPBODYS_MAX = 264;
        public const int PENV_SNDBGMS_MAX = 21;
        public const int PENV_STREAMS_MAX = 4;
        public const int PENV_SYSFLAG_MAX = 430;
        public const int PENV_ADDCONT_MAX = 0;
        public const int PENV_SCRIPTS_MAX = 201;
        public const int PENV_TXTMSGS_MAX = 67500;
        public const int PENV_SCRBLKS_MAX = 6750;
        public const int PENV_BRANCHS_MAX = 2048;



        // FlagRecordのプログラム上での最大数から、8bit（データサイズ1）あたりに格納できるByte数から算出（なので割った数では<=が成り立たない）
        public const int PENV_GRAPHEG_BUFSIZE = 0x180;   //	= 384
        public const int PENV_GRAPHBG_BUFSIZE = 0x290;   //	= 656
        public const int PENV_SPBODYS_BUFSIZE = 0x130;   //	= 304
        public const int PENV_SNDBGMS_BUFSIZE = 0x40;    //	=  64
        public const int PENV_STREAMS_BUFSIZE = 0x40;    //	=  64
        public const int PENV_SYSFLAG_BUFSIZE = 0x200;   //	= 512
        public const int PENV_ADDCONT_BUFSIZE = 0x40;    //	=  64
        public const int PENV_SCRIPTS_BUFSIZE = 0x200;   //	= 512
        public const int PENV_TXTMSGS_BUFSIZE = 0x2400;  //	=9216
        public const int PENV_SCRBLKS_BUFSIZE = 0x800;   //	=2048
        public const int PENV_BRANCHS_BUFSIZE = 0x800;   //	=2048
        public const int PENV_NAMESTR_BUFSIZE = 0x50;

        /// <summary>
        /// Multiplies the branch buffer: Branchs receives 0x800 * 16 = 32768 as its buffer size.
        /// </summary>
        public const int PENV_BRANCHS_FONTMAX = 16;


        /// <summary>
        /// These are serialized in saveDataList order, not in field order.
        /// </summary>
        public BoolFlag grapheg;
        public BoolFlag graphbg;
        public BoolFlag spbodys;
        public BoolFlag sndbgms;
        public BoolFlag streams;
        public BoolFlag sysflag;
        public BoolFlag addcont;
        public BoolFlag scripts;
        public BoolFlag script2;
        public BitFlag txtmsgs;
        public BitFlag scrblks;
        public Branchs branchs;
        public Options options;

        /// <summary>
        /// Defines the serialization order. ReadByte matches stored lengths to entries by position,
        /// so reordering or inserting entries misreads blobs written with the old order.
        /// </summary>
        List<SaveDataBase> saveDataList = new List<SaveDataBase>();

        // コンストラクタ．遷移してもひきつがれたフラグ達用
        public SystemSaveData()
        {
            saveDataList.Clear();
            grapheg = new BoolFlag(PENV_GRAPHEG_MAX, PENV_GRAPHEG_BUFSIZE);
            graphbg = new BoolFlag(PENV_GRAPHBG_MAX, PENV_GRAPHBG_BUFSIZE);
            spbodys = new BoolFlag(PENV_SPBODYS_MAX, PENV_SPBODYS_BUFSIZE);
            sndbgms = new BoolFlag(PENV_SNDBGMS_MAX, PENV_SNDBGMS_BUFSIZE);
            streams = new BoolFlag(PENV_STREAMS_MAX, PENV_STREAMS_BUFSIZE);
            sysflag = new BoolFlag(PENV_SYSFLAG_MAX, PENV_SYSFLAG_BUFSIZE);
            addcont = new BoolFlag(PENV_ADDCONT_MAX, PENV_ADDCONT_BUFSIZE);
            scripts = new BoolFlag(PENV_SCRIPTS_MAX, PENV_SCRIPTS_BUFSIZE);
            script2 = new BoolFlag(PENV_SCRIPTS_MAX, PENV_SCRIPTS_BUFSIZE);
            txtmsgs = new BitFlag(PENV_TXTMSGS_MAX, PENV_TXTMSGS_BUFSIZE);
            scrblks = new BitFlag(PENV_SCRBLKS_MAX, PENV_SCRBLKS_BUFSIZE);
            branchs = new Branchs(PENV_BRANCHS_MAX, PENV_BRANCHS_BUFSIZE * PENV_BRANCHS_FONTMAX);
            options = new Options();

            // セーブファイルの順序でリストに入れる
            saveDataList.Add(grapheg);
            saveDataList.Add(graphbg);
            saveDataList.Add(spbodys);
            saveDataList.Add(sndbgms);
            saveDataList.Add(streams);
            saveDataList.Add(sysflag);
            saveDataList.Add(addcont);
            saveDataList.Add(scripts);
            saveDataList.Add(script2);
            saveDataList.Add(txtmsgs);
            saveDataList.Add(scrblks);
            saveDataList.Add(branchs);
            saveDataList.Add(options);



        }
        /// <summary>
        /// Appended entries follow the constructor's 13, which raises the entry count written to
        /// the header.
        /// </summary>
        public void AddSaveData(SaveDataBase saveDataBase)
        {
            saveDataList.Add(saveDataBase);
        }
        // 数値が自動で広がる以上、これは配列確保時に行う
        public void BoundCheck()
        {
        }

        // コンパクションをかけて出力
        public byte[] WriteByte()
        {
            // Layout is: a 16-byte digest slot, the entry count, the header slot count, one length
            // per entry, -1 padding up to the slot count, and then each entry's WriteByte result
            // followed by its buffer. The digest slot is written as zeros and filled in at the
            // end.
            using (MemoryStream ms = new MemoryStream())
            using (BinaryWriter bw = new BinaryWriter(ms))
            {
                int iFileBufferCount = this.saveDataList.Count;
                // ヘッダーサイズ、コンテンツ数と、長さ情報で必要な長さ
                int iRestBufferCount = Qualalin.Util.SysUtility.bound(iFileBufferCount + 2, 4);

                bw.Write(new byte[HASH_VALUE_SIZE]);
                // 全体からハッシュをかけるので、順序が開始インデックスにすべき
                bw.Write(System.BitConverter.GetBytes(iFileBufferCount));
                // iRestBufferCount counts the two count ints plus the length and padding slots.
                // With the 13 constructor entries it is bound(15, 4), and each slot beyond 15
                // becomes a -1 padding int.
                bw.Write(System.BitConverter.GetBytes(iRestBufferCount));

                // 長さ情報を出力
                for (int i = 0; i < iFileBufferCount; ++i)
                {
                    bw.Write(this.saveDataList[i].Length());
                }
                for (int i = 0; i < (iRestBufferCount - (iFileBufferCount + 2)); ++i)
                {
                    bw.Write(LENGTH_PADDING);
                }



                // 続けて内容物情報を出力
                for (int i = 0; i < iFileBufferCount; ++i)
                {
                    byte[] abyBuffer;
                    bw.Write(saveDataList[i].WriteByte(out abyBuffer));
                    bw.Write(abyBuffer);
                }

                // ハッシュに従って16H分差し替え
                byte[] abyResult = ms.ToArray();
                // The MD5 covers everything after the first 16 bytes, and writing the digest into
                // those bytes ties the stored blob to its content.
                byte[] abyHashValue = new System.Security.Cryptography.MD5CryptoServiceProvider().ComputeHash(abyResult, HASH_VALUE_SIZE, abyResult.Length - HASH_VALUE_SIZE);
                for (int i = 0; i < HASH_VALUE_SIZE; ++i)
                {
                    abyResult[i] = abyHashValue[i];
                }

                return abyResult;
            }
        }
        // 入力
        public bool ReadByte(byte[] abyVal)
        {
            // Returns false on a digest mismatch before any entry is parsed, so a rejected blob
            // leaves every entry unchanged.
            using (MemoryStream ms = new MemoryStream(abyVal))
            using (BinaryReader br = new BinaryReader(ms))
            {
                int iReadCount = 0;
                // 情報ブロックのデータの長さ
                byte[] abyHashTerget = br.ReadBytes(HASH_VALUE_SIZE);
                iReadCount += HASH_VALUE_SIZE;
                int iFileBufferCount = br.ReadInt32();
                iReadCount += sizeof(int);
                int iRestBufferCount = br.ReadInt32();
                iReadCount += sizeof(int);

                // バイト数を合わせる
                int[] aiFileBufferLength = new int[iRestBufferCount - 2];
                // Reads iRestBufferCount - 2 slots, padding included. A stored count below 2 makes
                // the array size negative, which throws OverflowException.
                for (int i = 0; i < (iRestBufferCount - 2); ++i)
                {
                    aiFileBufferLength[i] = br.ReadInt32();
                    // iReadCount predicts the hashed extent: 24 header bytes, 4 per padding slot,
                    // and for each real entry its 4-byte length slot, its payload and 16 trailing
                    // bytes. With one entry of length 10 and one padding slot, that is 24 + 30 + 4
                    // = 58, so MD5 covers bytes 16 to 57.
                    if (aiFileBufferLength[i] < 0)
                    {
                        // PADDING時はハッシュ取らない
                        iReadCount += sizeof(int);
                    }
                    else
                    {
                        // ハッシュバイト数分足しておく
                        iReadCount += sizeof(int) + aiFileBufferLength[i] + HASH_VALUE_SIZE;
                    }
                }
                // ms.ToArray() returns the whole input regardless of the reader's position, so the
                // hash is taken over the original bytes.
                byte[] abyHashValue = new System.Security.Cryptography.MD5CryptoServiceProvider().ComputeHash(ms.ToArray(), HASH_VALUE_SIZE, iReadCount - HASH_VALUE_SIZE);
                for (int i = 0; i < abyHashValue.Length; ++i)
                {
                    if (abyHashValue[i] != abyHashTerget[i])
                    {
                        return false;
                    }
                }

                // ヘッダーを消化し終わったので
                for (int i = 0; i < iFileBufferCount; ++i)
                {
                    // Entries are parsed in list order using the first iFileBufferCount stored
                    // lengths, so that count must not exceed saveDataList.Count. The 16 bytes
                    // after each payload are read past and not compared.
                    saveDataList[i].ReadByte(br.ReadBytes(aiFileBufferLength[i]));
                    abyHashTerget = br.ReadBytes(HASH_VALUE_SIZE);
                }

                return true;
            }
        }
    }
}
