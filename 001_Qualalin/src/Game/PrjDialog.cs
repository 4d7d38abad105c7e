/*
 * Looks up the text of a confirmation or status dialog by message ID in the current language. Msg
 * numbers the messages from 0, and three parallel string tables (Japanese, English, Traditional
 * Chinese) hold one entry per ID at the same position, so the enum value itself is the array
 * index. Message validates the ID, reads the language setting from the game's option state, and
 * picks the matching table, using the Japanese table when the mode is none of the three. Shared
 * warning tails are const fragments appended to base texts, and tokens between percent signs are
 * left in the returned text unchanged.
 */
namespace Qualalin.Game
{
public static class PrjDialog
{
	/// <summary>
	/// Each fragment begins with two newlines, so appending it to a base message leaves one blank
	/// line between the question and the warning. Being const, the fragments are folded into the
	/// table strings at compile time, so their place relative to the tables does not matter; a
	/// static readonly field would be read in textual order and would have to sit above the tables.
	/// </summary>
	private const string to_title_warning1  = "\n\nタイトルに戻ると現在の状態は失われます"; 
	/// <summary>
	/// Appended to NoSaveToTitle, while the first fragment goes with AdvToTitle; both follow the
	/// same return-to-title question.
	/// </summary>
	private const string to_title_warning2  = "\n\nセーブされていないデータは失われます";
	/// <summary>
	/// Appended to the six messages shown while data is written or read: Saving, Loading, Erasing,
	/// AutoSaveSystemSaving, AutoSaveSystemCreating and AutoSaveGlobalCreating.
	/// </summary>
	private const string saveload_warning   = "\n\n本体の電源を切ったり、ゲームを終了したりしないで下さい";
	private const string donot_load_warning = "\n\nロードできませんでした";
	/// <summary>
	/// Appended only to CreateDataOverWrite, which otherwise asks the same question as
	/// CreateDataConfrim.
	/// </summary>
	private const string create_data_warning = "\n\n既にデータが存在する場合は上書きされます";
	/// <summary>
	/// The cs and cg fragments go with AutoSaveSystemBroken and AutoSaveGlobalBroken and speak of
	/// recreating data; the s and g fragments go with the Broken2 messages and speak of deleting
	/// unreadable data.
	/// </summary>
	private const string data_broken_warning_cs = "\n\n破損しているシステムデータを削除して\nシステムデータを作成します";
	private const string data_broken_warning_cg = "\n\n破損しているセーブデータを削除して\nセーブデータを作成します";
	private const string data_broken_warning_s = "\n\n読み込めないシステムデータは全て削除されます";
	private const string data_broken_warning_g = "\n\n読み込めないセーブデータは全て削除されます";

	private const string en_to_title_warning1  = "\n\nReturn to title? Progress will be lost.";
	private const string en_to_title_warning2  = "\n\nUnsaved data will be lost.";
	/// <summary>
	/// Appended in en_messages to the same six saving and loading messages as saveload_warning is
	/// in the Japanese table.
	/// </summary>
	private const string en_saveload_warning   = "\n\nDo not turn off the power or close the game.";
	private const string en_donot_load_warning = "\n\nFile could not be loaded.";
	private const string en_create_data_warning = "\n\nExisting data will be overwritten.";
	private const string en_data_broken_warning_cs = "\n\nDeleting corrupted system data\nand creating new system data.";
	private const string en_data_broken_warning_cg = "\n\nDeleting the corrupted save data\nand creating new save data.";
	private const string en_data_broken_warning_s = "\n\nDeleting all unreadable system data.";
	private const string en_data_broken_warning_g = "\n\nDeleting all unreadable save data.";

	/// <summary>
	/// Traditional Chinese fragments, appended in tw_messages to the same messages as their
	/// Japanese counterparts.
	/// </summary>
	private const string tw_to_title_warning1  = "\n\n回到標題將遺失當前紀錄";
	private const string tw_to_title_warning2  = "\n\n未儲存的檔案將會消失";
	private const string tw_saveload_warning   = "\n\n請勿關閉主機電源或結束遊戲";
	private const string tw_donot_load_warning = "\n\n無法讀取檔案";
	private const string tw_create_data_warning = "\n\n如已有存檔將會覆蓋舊檔案";
	private const string tw_data_broken_warning_cs = "\n\n將刪除毀損的系統檔案\n並創建系統檔案";
	private const string tw_data_broken_warning_cg = "\n\n將刪除毀損的保存檔案\n並創建保存檔案";
	private const string tw_data_broken_warning_s = "\n\n所有無法讀取的系統檔案將被刪除";
	private const string tw_data_broken_warning_g = "\n\n所有無法讀取的保存檔案將被刪除";

	/// <summary>
	/// Values run from Null = 0 to SteamError = 79 with no explicit numbers, so each member's value
	/// is its position and serves directly as the index into all three tables. A member added or
	/// moved here needs a string at the same position in every table; otherwise later messages
	/// shift onto the wrong text, or the last ones index past the end.
	/// </summary>
	public enum Msg
	{
		/// <summary>
		/// Null is 0, so default(Msg) is a defined member and Message returns its placeholder text
		/// rather than the empty string.
		/// </summary>
		Null,
		CmnDefault,
		CmnConfirm,
		AdvToTitle,
		AdvLogLoad,
		AdvLogDataBroken,
		SceneReplayExit,
		NameStart,
		/// <summary>
		/// Its text holds the %PLAYER_NAME% token, which Message returns unreplaced.
		/// </summary>
		NameConfirm,
		NameReturnToTitle,
		NameNoChangeExit,
		NameSetDefault,
		QuickSaved,
		QuickSaveConfirm,
		QuickLoaded,
		QuickLoadConfirm,
		SaveCancel,
		Saving,
		SaveConfirm,
		SaveOverWrite,
		SaveComplete,
		SaveFailed,
		SaveWarningQuick,
		SaveWarningAuto,
		LoadCancel,
		Loading,
		LoadConfirm,
		LoadConfirm2,
		LoadComplete,
		LoadFailed,
		DeleteCancel,
		Deleting,
		DeleteConfirm,
		DeleteComplete,
		DeleteFailed,
		EraseCancel,
		Erasing,
		EraseConfirm,
		EraseComplete,
		EraseFailed,
		NoData,
		/// <summary>
		/// GlobalSaveDataBroken (41) and GlobalSaveDataBroken2 (42) share their base text, and the
		/// second adds the deletion warning; SystemSaveDataBroken and its second variant (43, 44)
		/// follow the same pattern.
		/// </summary>
		GlobalSaveDataBroken,
		GlobalSaveDataBroken2,
		SystemSaveDataBroken,
		SystemSaveDataBroken2,
		SaveThisPoint,
		SavePlayResult,
		NoSaveToTitle,
		/// <summary>
		/// CreateDataConfrim (48) and CreateDataOverWrite (49) share their question; the second
		/// adds the overwrite warning.
		/// </summary>
		CreateDataConfrim,
		CreateDataOverWrite,
		RecreateDataConfrim,
		AddContNotFound,
		AddContLoadFail,
		/// <summary>
		/// System data messages run from 53 to 58 and save data messages from 59 to 63; only the
		/// system run has a Saving entry.
		/// </summary>
		AutoSaveSystemSaving,
		AutoSaveSystemLoaded,
		AutoSaveSystemBroken,
		AutoSaveSystemCreating,
		AutoSaveSystemCreateOk,
		AutoSaveSystemCreateNg,
		AutoSaveGlobalBroken,
		AutoSaveGlobalLoaded,
		AutoSaveGlobalCreating,
		AutoSaveGlobalCreateOk,
		AutoSaveGlobalCreateNg,
		/// <summary>
		/// DataCheckDoing and DataCheckCancel (64, 65) carry the %TITLE_NAME% token in every table.
		/// </summary>
		DataCheckDoing,
		DataCheckCancel,
		/// <summary>
		/// CmnTextConfrim (66) and TalkConfirm (75) hold identical text within each table, both
		/// with the %TEXT% token.
		/// </summary>
		CmnTextConfrim,
		OptionMessageSettingConfirm,
		OptionSystemSettingConfirm,
		OptionVolumeSettingConfirm,
		OptionCharacterSettingConfirm,
		OptionKeyConfigSettingConfirm,
		DataCheck,
		ApplicationQuit,
		Credit,
		TalkConfirm,
		CouplingNotSetConfirm,
		/// <summary>
		/// Its text carries the %CHARA_NAME% token.
		/// </summary>
		CouplingSettingConfirm,
		CouplingKatoriConfirm,
		/// <summary>
		/// SteamError is the last member (79), and its text is the same in all three tables.
		/// </summary>
		SteamError,
	};

	/// <summary>
	/// Japanese texts, one per Msg member in declaration order, with the comment above each entry
	/// naming its member. This table is also the fallback for any language mode not handled below.
	/// </summary>
	private static string[] jp_messages = new string[]
	{
		// Null
		"不要メッセージ\n\nこのメッセージは表示されたらダメです",
		// CmnDefault
		"初期設定に戻しますか？",
		// CmnConfirm
		"これでよろしいですか？",
		// AdvToTitle
		"タイトルに戻りますか？" + to_title_warning1,
		// AdvLogLoad
		"このシーンに戻りますか？",
		// AdvLogDataBroken
		"シーンデータが破損しています",
		// SceneReplayExit
		"シーンの再生を終了しますか？",
		// NameStart
		"名前を入力してください",
		// NameConfirm
		"［%PLAYER_NAME%］でよろしいですか？",
		// NameReturnToTitle
		"タイトルに戻りますか？",
		// NameNoChangeExit
		"名前を変更せずに終了しますか？",
		// NameSetDefault
		"名前を初期設定に戻しますか？",
		// QuickSaved
		"クイックセーブしました",
		// QuickSaveConfirm
		"クイックセーブしますか？",
		// QuickLoaded
		"クイックロードしました",
		// QuickLoadConfirm
		"クイックロードしますか？",
		// SaveCancel
		"セーブをキャンセルしますか？",
		// Saving
		"セーブしています" + saveload_warning,
		// SaveConfirm
		"データをセーブしますか？",
		// SaveOverWrite
		"このセーブデータを上書きしますか？",
		// SaveComplete
		"セーブしました",
		// SaveFailed
		"セーブに失敗しました",
		// SaveWarningQuick
		"クイックセーブ箇所なのでセーブできません",
		// SaveWarningAuto
		"オートセーブ箇所なのでセーブできません",
		// LoadCancel
		"ロードをキャンセルしますか？",
		// Loading
		"ロードしています" + saveload_warning,
		// LoadConfirm
		"このセーブデータをロードしますか？",
		// LoadConfirm2
		"セーブデータをロードしますか？",
		// LoadComplete
		"ロードしました",
		// LoadFailed
		"ロードに失敗しました",
		// DeleteCancel
		"削除をキャンセルしますか？",
		// Deleting
		"しばらくお待ちください",
		// DeleteConfirm
		"このセーブデータを削除しますか？",
		// DeleteComplete
		"削除しました",
		// DeleteFailed
		"削除に失敗しました",
		// EraseCancel
		"消去をキャンセルしますか？",
		// Erasing
		"しばらくお待ちください" + saveload_warning,
		// EraseConfirm
		"このセーブデータを消去しますか？",
		// EraseComplete
		"消去しました",
		// EraseFailed
		"消去に失敗しました",
		// NoData
		"セーブデータがありません",
		// GlobalSaveDataBroken
		"セーブデータが破損しています",
		// GlobalSaveDataBroken2
		"セーブデータが破損しています" + data_broken_warning_g,
		// SystemSaveDataBroken
		"システムデータが破損しています",
		// SystemSaveDataBroken2
		"システムデータが破損しています" + data_broken_warning_s,
		// SaveThisPoint
		"ここまでのプレイをセーブしますか？",
		// SavePlayResult
		"プレイ結果をセーブしますか？",
		// NoSaveToTitle
		"タイトルに戻りますか？" + to_title_warning2,
		// CreateDataConfrim
		"新規データを作成しますか？",
		// CreateDataOverWrite
		"新規データを作成しますか？" + create_data_warning,
		// RecreateDataConfrim
		"現在のデータを削除し、新規に作成しますか？",
		// AddContNotFound
		"追加コンテンツが見つかりませんでした",
		// AddContLoadFail
		"追加コンテンツの読み込みに失敗しました",
		// AutoSaveSystemSaving
		"システムデータをセーブしています" + saveload_warning,
		// AutoSaveSystemLoaded
		"システムデータをロードしました",
		// AutoSaveSystemBroken
		"システムデータが破損しています" + data_broken_warning_cs,
		// AutoSaveSystemCreating
		"システムデータを作成しています" + saveload_warning,
		// AutoSaveSystemCreateOk
		"システムデータを作成しました",
		// AutoSaveSystemCreateNg
		"システムデータの作成に失敗しました",
		// AutoSaveGlobalBroken
		"セーブデータが破損しています" + data_broken_warning_cg,
		// AutoSaveGlobalLoaded
		"セーブデータをチェックしています",
		// AutoSaveGlobalCreating
		"セーブデータを作成しています" + saveload_warning,
		// AutoSaveGlobalCreateOk
		"セーブデータを作成しました",
		// AutoSaveGlobalCreateNg
		"セーブデータの作成に失敗しました",
		// DataCheckDoing
		"「%TITLE_NAME%」のセーブデータをチェックしています",
		// DataCheckCancel
		"「%TITLE_NAME%」のセーブデータのチェックを\nキャンセルしますか？",
		// CmnTextConfrim
		"［%TEXT%］でよろしいですか？",
		// OptionMessageSettingConfirm
		"メッセージ設定を初期化しますか？",
		// OptionSystemSettingConfirm
		"システム設定を初期化しますか？",
		// OptionVolumeSettingConfirm
		"サウンド設定を初期化しますか？",
		// OptionCharacterSettingConfirm
		"ボイス設定を初期化しますか？",
		// OptionKeyConfigSettingConfirm
		"キーコンフィグ設定を初期化しますか？",
		// DataCheck
		"セーブデータをチェックしています。",
		// ApplicationQuit
		"ゲームを終了しますか？",
		// Credit
		"■ 権利表記 ■\n\nこのソフトウェアには、（株）ＣＲＩ・ミドルウェアの\u3000\u3000\u3000\u3000\n「CRIWARE (TM)」が使用されています。\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\n\n協力\u3000フォントワークス株式会社\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\n\nDynaFont は、DynaComware Taiwan Inc. の登録商標です。 \n",
		// TalkConfirm
		"［%TEXT%］でよろしいですか？",
		// CouplingNotSetConfirm
		"今回のプレイではカップリング設定を実行しません。\nよろしいですか？",
		// CouplingSettingConfirm
		"桜庭鈴花と [%CHARA_NAME%] のカップリング設定を実行しますか？",
		// CouplingKatoriConfirm
		"この設定では鹿取菊千代が攻略できなくなります。\nよろしいですか？",
		// SteamError
		"Steamが起動していません。",
	};

	/// <summary>
	/// English texts in the same order as jp_messages; index (int)eMsg must land on the same member
	/// here as in the other two tables.
	/// </summary>
	private static string[] en_messages = new string[]
	{
		// Null
		"Unnecessary Message\n\nThis message should not appear.",
		// CmnDefault
		"Restore default settings?",
		// CmnConfirm
		"Continue?",
		// AdvToTitle
		"Return to title?\n\nReturn to title? Progress will be lost.",
		// AdvLogLoad
		"Return to this scene?",
		// AdvLogDataBroken
		"Scene data is corrupted.",
		// SceneReplayExit
		"End scene replay?",
		// NameStart
		"Please enter your name.",
		// NameConfirm
		"Confirm name as [%PLAYER_NAME%]?",
		// NameReturnToTitle
		"Return to title?",
		// NameNoChangeExit
		"Quit without changing your name?",
		// NameSetDefault
		"Restore default name?",
		// QuickSaved
		"Quick save complete.",
		// QuickSaveConfirm
		"Proceed with quick save?",
		// QuickLoaded
		"Quick load complete.",
		// QuickLoadConfirm
		"Open Quick Save file?",
		// SaveCancel
		"Cancel save?",
		// Saving
		"Saving." + en_saveload_warning,
		// SaveConfirm
		"Save data?",
		// SaveOverWrite
		"Overwrite this save data?",
		// SaveComplete
		"Save complete.",
		// SaveFailed
		"Failed to save.",
		// SaveWarningQuick
		"Cannot save in a quick save slot.",
		// SaveWarningAuto
		"Cannot save in an auto save slot.",
		// LoadCancel
		"Cancel loading?",
		// Loading
		"Loading." + en_saveload_warning,
		// LoadConfirm
		"Load this save data?",
		// LoadConfirm2
		"Load save data?",
		// LoadComplete
		"Loading complete.",
		// LoadFailed
		"Failed to load.",
		// DeleteCancel
		"Cancel deletion?",
		// Deleting
		"Please wait.",
		// DeleteConfirm
		"Delete this save data?",
		// DeleteComplete
		"Data has been deleted.",
		// DeleteFailed
		"Failed to delete data.",
		// EraseCancel
		"Cancel erasure?",
		// Erasing
		"Please wait." + en_saveload_warning,
		// EraseConfirm
		"Erase this save data?",
		// EraseComplete
		"Data has been erased.",
		// EraseFailed
		"Failed to erase data.",
		// NoData
		"Save data not found.",
		// GlobalSaveDataBroken
		"Save data is corrupt.",
		// GlobalSaveDataBroken2
		"Save data is corrupt." + en_data_broken_warning_g,
		// SystemSaveDataBroken
		"System data is corrupt.",
		// SystemSaveDataBroken2
		"System data is corrupt." + en_data_broken_warning_s,
		// SaveThisPoint
		"Save gameplay progress?",
		// SavePlayResult
		"Save gameplay results?",
		// NoSaveToTitle
		"Return to title?\n\nUnsaved data will be lost.",
		// CreateDataConfrim
		"Create new data?",
		// CreateDataOverWrite
		"Create new data?" + en_create_data_warning,
		// RecreateDataConfrim
		"Delete current data to create new data?",
		// AddContNotFound
		"Cannot find additional content.",
		// AddContLoadFail
		"Failed to load additional content.",
		// AutoSaveSystemSaving
		"Saving system data." + en_saveload_warning,
		// AutoSaveSystemLoaded
		"System data has been loaded.",
		// AutoSaveSystemBroken
		"System data is corrupt." + en_data_broken_warning_cs,
		// AutoSaveSystemCreating
		"Creating system data." + en_saveload_warning,
		// AutoSaveSystemCreateOk
		"System data has been created.",
		// AutoSaveSystemCreateNg
		"Failed to create system data.",
		// AutoSaveGlobalBroken
		"Save data is corrupt." + en_data_broken_warning_cg,
		// AutoSaveGlobalLoaded
		"Checking save data.",
		// AutoSaveGlobalCreating
		"Creating save data." + en_saveload_warning,
		// AutoSaveGlobalCreateOk
		"Save data has been created.",
		// AutoSaveGlobalCreateNg
		"Failed to create save data.",
		// DataCheckDoing
		"Checking save data for [%TITLE_NAME%].",
		// DataCheckCancel
		"Cancel checking save data\nfor [%TITLE_NAME%]?",
		// CmnTextConfrim
		"Confirm [%TEXT%].",
		// OptionMessageSettingConfirm
		"Restore default message settings?",
		// OptionSystemSettingConfirm
		"Restore default system settings?",
		// OptionVolumeSettingConfirm
		"Restore default sound settings?",
		// OptionCharacterSettingConfirm
		"Restore default voice settings?",
		// OptionKeyConfigSettingConfirm
		"Restore default button configurations?",
		// DataCheck
		"Checking save data.",
		// ApplicationQuit
		"Quit Game?",
		// Credit
		"■ Credit ■\n\nPowered by \"CRIWARE\".CRIWARE is a trademark of CRI Middleware Co., Ltd.\n\nSpecial Thanks:Fontworks Inc.                                                                                  \n\nDynaFont is a registered Trademark of DynaComware Taiwan Inc.                    \n",
		// TalkConfirm
		"Confirm [%TEXT%].",
		// CouplingNotSetConfirm
		"Coupling data will not be in effect in this playthrough.\nContinue?",
		// CouplingSettingConfirm
		"Couple Suzuka Sakuraba with [%CHARA_NAME%]?",
		// CouplingKatoriConfirm
		"Kikuchiyo Katori will not be available with these settings.\nContinue?",
		// SteamError
		"Steamが起動していません。",
	};

	/// <summary>
	/// Traditional Chinese texts, with the same order and indexing as the other two tables.
	/// </summary>
	private static string[] tw_messages = new string[]
	{
		// Null
		"無用文字\n\n此文字不可顯示",
		// CmnDefault
		"要恢復成初始設定嗎？",
		// CmnConfirm
		"確定這樣可以嗎？",
		// AdvToTitle
		"要回到標題嗎？" + tw_to_title_warning1,
		// AdvLogLoad
		"要回到此場景嗎？",
		// AdvLogDataBroken
		"場景檔案已毀損",
		// SceneReplayExit
		"要結束播放此場景嗎？",
		// NameStart
		"請輸入您的姓名",
		// NameConfirm
		"確定是［%PLAYER_NAME%］嗎？",
		// NameReturnToTitle
		"要回到標題嗎？",
		// NameNoChangeExit
		"確定不變更姓名就結束嗎？",
		// NameSetDefault
		"要將姓名恢復成初始設定嗎？",
		// QuickSaved
		"已快速存檔",
		// QuickSaveConfirm
		"要快速存檔嗎？",
		// QuickLoaded
		"已快速讀檔",
		// QuickLoadConfirm
		"要快速讀檔嗎？",
		// SaveCancel
		"要取消存檔嗎？",
		// Saving
		"存檔中" + tw_saveload_warning,
		// SaveConfirm
		"要保存檔案嗎？",
		// SaveOverWrite
		"要覆蓋此保存檔案嗎？",
		// SaveComplete
		"已存檔",
		// SaveFailed
		"存檔失敗",
		// SaveWarningQuick
		"此為快速存檔欄，無法存檔",
		// SaveWarningAuto
		"此為自動存檔欄，無法存檔",
		// LoadCancel
		"要取消讀檔嗎？",
		// Loading
		"讀檔中" + tw_saveload_warning,
		// LoadConfirm
		"要讀取此保存檔案嗎？",
		// LoadConfirm2
		"要讀取保存檔案嗎？",
		// LoadComplete
		"已讀檔",
		// LoadFailed
		"讀檔失敗",
		// DeleteCancel
		"要取消刪除嗎？",
		// Deleting
		"請稍等",
		// DeleteConfirm
		"要刪除此保存檔案嗎？",
		// DeleteComplete
		"已刪除",
		// DeleteFailed
		"刪除失敗",
		// EraseCancel
		"要取消清除嗎？",
		// Erasing
		"請稍等" + tw_saveload_warning,
		// EraseConfirm
		"要清除此保檔檔案嗎？",
		// EraseComplete
		"已清除",
		// EraseFailed
		"清除失敗",
		// NoData
		"沒有保存檔案",
		// GlobalSaveDataBroken
		"保存檔案已毀損",
		// GlobalSaveDataBroken2
		"保存檔案已毀損" + tw_data_broken_warning_g,
		// SystemSaveDataBroken
		"系統檔案已毀損",
		// SystemSaveDataBroken2
		"系統檔案已毀損" + tw_data_broken_warning_s,
		// SaveThisPoint
		"要保存至今的遊玩紀錄嗎？",
		// SavePlayResult
		"要保存遊玩結果嗎？",
		// NoSaveToTitle
		"要回到標題嗎？" + tw_to_title_warning2,
		// CreateDataConfrim
		"要創建新檔案嗎？",
		// CreateDataOverWrite
		"要創建新檔案嗎？" + tw_create_data_warning,
		// RecreateDataConfrim
		"要刪除現有檔案，並創建新檔案嗎？",
		// AddContNotFound
		"搜尋不到新增內容",
		// AddContLoadFail
		"新增內容讀取失敗",
		// AutoSaveSystemSaving
		"保存系統檔案中" + tw_saveload_warning,
		// AutoSaveSystemLoaded
		"已讀取系統檔案",
		// AutoSaveSystemBroken
		"系統檔案已毀損" + tw_data_broken_warning_cs,
		// AutoSaveSystemCreating
		"創建系統檔案中" + tw_saveload_warning,
		// AutoSaveSystemCreateOk
		"系統檔案已創建完成",
		// AutoSaveSystemCreateNg
		"系統檔案創建失敗",
		// AutoSaveGlobalBroken
		"保存檔案已毀損" + tw_data_broken_warning_cg,
		// AutoSaveGlobalLoaded
		"確認保存檔案中",
		// AutoSaveGlobalCreating
		"創建保存檔案中" + tw_saveload_warning,
		// AutoSaveGlobalCreateOk
		"保存檔案已創建完成",
		// AutoSaveGlobalCreateNg
		"保存檔案創建失敗",
		// DataCheckDoing
		"正在確認保存檔案「%TITLE_NAME%」",
		// DataCheckCancel
		"要取消確認\n保存檔案「%TITLE_NAME%」嗎？",
		// CmnTextConfrim
		"確定是［%TEXT%］嗎？",
		// OptionMessageSettingConfirm
		"要將文字設定恢復成初始設定嗎？",
		// OptionSystemSettingConfirm
		"要將系統設定恢復成初始設定嗎？",
		// OptionVolumeSettingConfirm
		"要將聲音設定恢復成初始設定嗎？",
		// OptionCharacterSettingConfirm
		"要將語音設定恢復成初始設定嗎？",
		// OptionKeyConfigSettingConfirm
		"要將按鍵設定恢復成初始設定嗎？",
		// DataCheck
		"確認保存檔案中。",
		// ApplicationQuit
		"要退出遊戲嗎？",
		// Credit
		"■ Credit ■\n\nPowered by \"CRIWARE\".CRIWARE is a trademark of CRI Middleware Co., Ltd.\n\nSpecial Thanks:Fontworks Inc.                                                                                  \n\nDynaFont is a registered Trademark of DynaComware Taiwan Inc.                    \n",
		// TalkConfirm
		"確定是［%TEXT%］嗎？",
		// CouplingNotSetConfirm
		"本次遊玩將不設定伴侶。\n確定要繼續嗎？",
		// CouplingSettingConfirm
		"要設定[%CHARA_NAME%]為櫻庭鈴花的伴侶嗎？",
		// CouplingKatoriConfirm
		"此設定將無法攻略鹿取菊千代。\n確定要繼續嗎？",
		// SteamError
		"Steamが起動していません。",
	};

	/// <summary>
	/// ダイアログメッセージを取得する
	/// </summary>
	/// <param name="eMsg">ダイアログメッセージ番号</param>
	/// <returns>メッセージ</returns>
	public static string Message(Msg eMsg)
	{
		// Enum.IsDefined rejects values outside the named members, such as (Msg)80 or (Msg)(-1),
		// which would otherwise index past the tables. It checks names only, not table length, so
		// a new member without a string in every table still passes here and fails on the array
		// access below.
		if(!System.Enum.IsDefined(typeof(Msg), eMsg)) {
			// An undefined ID yields an empty string rather than null or an exception.
			return "";
		}

		// The language is read on each call with nothing cached, so a change to the language
		// option takes effect on the next lookup. For example, with LanguageMode En,
		// Message(Msg.SaveComplete) takes index 20 from en_messages.
		switch(Qualalin.Game.QualalinGame.Instance.penv.options.LanguageMode)
		{
			// Each of the three known modes maps to its own table at the same index.
			case Language.Mode.Jp:	return jp_messages[(int)eMsg];
			case Language.Mode.En:	return en_messages[(int)eMsg];
			case Language.Mode.Tw:	return tw_messages[(int)eMsg];
		}
		// Any mode other than Jp, En or Tw reaches this line and gets the Japanese text, the same
		// result as Jp.
		return jp_messages[(int)eMsg];
	}
}
}
