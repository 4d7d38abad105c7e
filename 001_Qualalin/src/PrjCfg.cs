/*
 * Project-wide configuration held as constants, enums and static tables: data paths, canvas render
 * mode, server addresses, window button kinds with their labels, preset button layouts for confirm
 * dialogs, and dialog message definitions. The tables are bound to enum order: WindowButtonTypeStr
 * rows follow WindowButtonType, ConfirmStyleButton rows follow ConfirmStyle, and WindowMessageStr
 * entries follow WindowMessageType, so an enum value can serve as a row index. Adding, removing or
 * reordering an enum member means editing its table at the same position.
 */
using UnityEngine;
using System;
using System.Collections.ObjectModel;

namespace Qualalin
{
	/// <summary>
	/// version 01
	/// プロジェクト専用のGameCfgです。
	/// </summary>
	public class PrjCfg : MonoBehaviour
	{
		/// <summary>
		/// The folder path ends in a slash, so a file name can be appended by plain concatenation.
		/// </summary>
		public const string		XML_DATA_PATH			= "Assets/TaldeVio/_XmlTable_/Datas/";
		public const string		DATAS_PARENTOBJ_NAME	= "DataMgr";
		/// <summary>
		/// A ScreenSpaceCamera canvas is drawn in front of a camera assigned to it, so any canvas
		/// set up with this mode needs that camera reference.
		/// </summary>
		public const RenderMode	CANVAS_RENDER_MODE		= RenderMode.ScreenSpaceCamera;
		/// <summary>
		/// This is a composite format string for string.Format with the DateTime as argument 0. In
		/// .NET custom formats '/' and ':' become the current culture's separators, and HH gives a
		/// 24-hour clock.
		/// </summary>
		public const string DATETIME_FORMAT = "{0:yyyy/MM/dd HH:mm:ss}";

		/// <summary>アプリの状態をサーバーに問い合わせ</summary>
		public enum AppState
		{
			/// <summary>正常</summary>
			APP_STATE_OK,
			/// <summary>アプリを終了する</summary>
			APP_STATE_CLOSE, 
			/// <summary>アカウント凍結</summary>
			APP_STATE_ACCOUNT_FROZEN, 
			/// <summary>サーバーメンテ中</summary>
			APP_STATE_MAINTENANCE, 
			/// <summary>新バージョン発売中</summary>
			APP_STATE_VERSION_UP,
			/// <summary>チュートリアルをスキップ</summary>
			APP_STATE_TUTORIAL,
			/// <summary>API通信失敗（リトライしても通信に成功しなかったとき）</summary>
			APP_STATE_API_FALSE,
			/// <summary>Max</summary>
			APP_STATE_MAX
		}

		/// <summary>
		/// Max comes last and equals the number of real categories (3), so it can size arrays or
		/// bound loops over the others.
		/// </summary>
		public enum Category
		{
			Home,
			System,
			Comment,
			Max
		}

		/// <summary>
		/// Wraps a two-dimensional array and exposes only its second column through an int indexer,
		/// so a table of name and label pairs reads like a list of labels.
		/// </summary>
		public class MultiArrayCollection<T>
		{
			public T[,] arr		= null;
			/// <summary>
			/// Stores the array reference as given, so later edits to the passed array show
			/// through. A null array makes every indexer access throw.
			/// </summary>
			public MultiArrayCollection(T[,] data)	{ arr = data; }
			/// <summary>
			/// Reads row i, column 1. An i outside 0..rows-1 throws IndexOutOfRangeException, and
			/// the array needs at least two columns.
			/// </summary>
			public T this[int i]	{ get { return arr[ i, 1 ]; } }
		}

		/// <summary>
		/// Values run from 0 in declaration order (None 0, Close 1, … ArenaBattleStart 48), and
		/// WindowButtonTypeStr has one row per member in this same order.
		/// </summary>
		public enum WindowButtonType
		{
			None,
			Close,
			Ok,
			Cancel,
			Yes,
			No,
			Del,
			Lock,
			Buy,
			UnitStrengthen,
			UnitEvolution,
			UnitDismissal,
			BuyBox,
			Search,
			Begin,
			End,
			Next,
			Back,
			DontYes,
			DontOk,
			FriendApprove,
			FriendDismiss,
			FriendSearch,
			Agree,
			NotAgree,
			InheritingIssue,
			DontInheritingIssue, 
			InheritingStart,
			NewGameStart,
			ShopAgeUnder16,
			ShopAgeUnder20,
			ShopAgeOver20,
			UseJewel,
			UseItem,
			RcvJewel,
			RcvItem,
			Battle,
			Quest,
			ExtraBoard,
			GotoExtraBoard,
			Shop,
			BuyAndStock,
			BuyAndPlace,
			SellInterior,
			ExpandInteriorStorage,
			DownloadStart,
			DownloadRetryAgain,
			DownloadRetryCancel,
			ArenaBattleStart,
		};
		/// <summary>
		/// 49 rows, one per WindowButtonType in the same order, each holding the member name and
		/// its on-screen label; the indexer reads only column 1, the label. For example,
		/// WindowButtonTypeStr[(int)WindowButtonType.Yes] reads row 4 and returns はい. None maps to
		/// an empty label, and some members share a label, such as Yes and DontYes.
		/// </summary>
		public static MultiArrayCollection<string>	WindowButtonTypeStr = new MultiArrayCollection<string>(new string[,]
			{
				{ "None"				, ""								}
			,   { "Close"				, "閉じる"							}
			,   { "Ok"					, "OK"								}
			,   { "Cancel"				, "キャンセル"						}
			,   { "Yes"					, "はい"							}
			,   { "No"					, "いいえ"							}
			,   { "Del"					, "削除"							}
			,   { "Lock"				, "保護"							}
			,   { "Buy"					, "購入"							}
			,   { "UnitStrengthen"		, "強化する"						}
			,   { "UnitEvolution"		, "昇格する"						}
			,   { "UnitDismissal"		, "除隊する"						}
			,   { "BuyBox"				, "拡張する"						}
			,   { "Search"				, "検索"							}
			,   { "Begin"				, "開始"							}
			,   { "End"					, "終了"							}
			,   { "Next"				, "次へ"							}
			,   { "Back"				, "戻る"							}
			,   { "DontYes"				, "はい"							}
			,   { "DontOk"				, "いいえ"							}
			,   { "FriendApprove"		, "承認"							}
			,   { "FriendDismiss"		, "却下"							}
			,   { "FriendSearch"		, "検索"							}
			,   { "Agree"				, "同意する"						}
			,   { "NotAgree"			, "同意しない"						}
			,   { "InheritingIssue"		, "引継ぎID発行"					}
			,   { "DontInheritingIssue"	, "引継ぎID発行"					}
			,   { "InheritingStart"		, "データ引継ぎ"					}
			,   { "NewGameStart"		, "新しく始める"					}
			,   { "ShopAgeUnder16"		, "16歳未満"						}
			,   { "ShopAgeUnder20"		, "20歳未満"						}
			,   { "ShopAgeOver20"		, "20歳以上"						}
			,   { "UseJewel"			, "を使う"							}
			,   { "UseItem"				, "アイテムを使う"					}
			,   { "RcvJewel"			, "で回復"							}
			,   { "RcvItem"				, "アイテムで回復"					}
			,   { "Battle"				, "バトル"							}
			,   { "Quest"				, "クエスト"						}
			,   { "ExtraBoard"			, "エクストラボード"				}
			,   { "GotoExtraBoard"		, "エクストラボード"				}
			,   { "Shop"				, "ショップ"						}
			,   { "BuyAndStock"			, "購入して倉庫へ"					}
			,   { "BuyAndPlace"			, "購入して設置"					}
			,   { "SellInterior"		, "インテリア売却"					}
			,   { "ExpandInteriorStorage", "倉庫を拡張"						}
			,   { "DownloadStart"		, "開始する"						}
			,   { "DownloadRetryAgain"	, "もう一度"						}
			,   { "DownloadRetryCancel"	, "諦める"							}
			,   { "ArenaBattleStart"	, "対戦開始"						}
			}
		);

		/// <summary>
		/// Preset three-slot button layouts for confirm dialogs: row n belongs to the ConfirmStyle
		/// with value n (24 rows, 24 styles), and each row holds three WindowButtonType entries in
		/// slot order. None marks an empty slot. For example, row 18 (DownloadStart) fills only the
		/// middle slot, while row 10 (UseJewelItem) fills all three with UseJewel, UseItem and
		/// Cancel. A ConfirmStyle added without a matching row here puts the rows out of step with
		/// the styles.
		/// </summary>
		public static WindowButtonType[,] ConfirmStyleButton = new WindowButtonType[,]
			{
			{ WindowButtonType.Yes				, WindowButtonType.None						, WindowButtonType.No 				},
			{ WindowButtonType.DontYes			, WindowButtonType.None						, WindowButtonType.No 				},
			{ WindowButtonType.Ok				, WindowButtonType.None 					, WindowButtonType.Cancel 			},
			{ WindowButtonType.DontOk			, WindowButtonType.None						, WindowButtonType.Cancel 			},
			{ WindowButtonType.Begin			, WindowButtonType.None						, WindowButtonType.Back				},
			{ WindowButtonType.Agree			, WindowButtonType.None						, WindowButtonType.NotAgree 		},
			{ WindowButtonType.NewGameStart		, WindowButtonType.None    					, WindowButtonType.InheritingStart	},
			{ WindowButtonType.DontInheritingIssue, WindowButtonType.None					, WindowButtonType.Cancel			},
			{ WindowButtonType.InheritingIssue	, WindowButtonType.None						, WindowButtonType.InheritingStart	},
			{ WindowButtonType.InheritingIssue	, WindowButtonType.None						, WindowButtonType.Cancel			},
			{ WindowButtonType.UseJewel			, WindowButtonType.UseItem					, WindowButtonType.Cancel			},
			{ WindowButtonType.RcvJewel			, WindowButtonType.RcvItem					, WindowButtonType.Cancel			},
			{ WindowButtonType.Buy				, WindowButtonType.None						, WindowButtonType.Cancel 			},
			{ WindowButtonType.Quest			, WindowButtonType.Battle					, WindowButtonType.Cancel			},
			{ WindowButtonType.Battle			, WindowButtonType.None						, WindowButtonType.Cancel			},
			{ WindowButtonType.UseJewel			, WindowButtonType.GotoExtraBoard			, WindowButtonType.Cancel			},
			{ WindowButtonType.BuyAndPlace		, WindowButtonType.BuyAndStock				, WindowButtonType.Cancel			},
			{ WindowButtonType.ExpandInteriorStorage, WindowButtonType.SellInterior			, WindowButtonType.Cancel			},
			{ WindowButtonType.None				, WindowButtonType.DownloadStart			, WindowButtonType.None				},
			{ WindowButtonType.DownloadRetryAgain, WindowButtonType.None					, WindowButtonType.DownloadRetryCancel},
			{ WindowButtonType.Yes				, WindowButtonType.Shop						, WindowButtonType.No				},
			{ WindowButtonType.Shop				, WindowButtonType.None						, WindowButtonType.Close			},
			{ WindowButtonType.ArenaBattleStart	, WindowButtonType.Shop						, WindowButtonType.Cancel			},
			{ WindowButtonType.FriendSearch		, WindowButtonType.None						, WindowButtonType.Cancel			},
		};

		/// <summary>
		/// The explicit values 0–23 match the row order of ConfirmStyleButton; for example,
		/// OkCancel = 2 selects the Ok, None, Cancel row.
		/// </summary>
		public enum ConfirmStyle
		{
			YesNo				= 0,
			DontYesNo			= 1,
			OkCancel			= 2,
			DontOkCancel		= 3,
			QuestSynopsis		= 4,
			AgreeDontAgree		= 5,
			StartInheritingOrNewGame = 6,
			InheritingMenuDontIssue = 7,
			InheritingMenu		= 8,
			InheritingIssue		= 9,
			UseJewelItem		= 10,
			RcvJewelItem		= 11,
			BuyCancel			= 12,
			BtlQuestClose		= 13,
			BtlClose			= 14,
			JewelExtraCancel	= 15,
			BuyInterior			= 16,
			InteriorStorageFull	= 17,
			DownloadStart		= 18,
			DownloadRetry		= 19,
			StartTraining		= 20,
			LimitedShopOpend	= 21,
			ArenaMatchConfirmed	= 22,
			FriendSearch		= 23,
		};

		public enum DataWWWPostType
		{
			StateData,
			Home,
			TutorialFinish,
		}

		public enum DataWWWFieldType
		{
			/// <summary>
			/// None is 0, so a default-initialised field of this type reads as None.
			/// </summary>
			None,
			ShopStoneResult,
			StateData,
			TutorialFinish,
			IosIAPCheck,
		}

		/// <summary>メッセージの種類</summary>
		public enum WindowMessageType
		{
			/// <summary>
			/// Members count from 0 with no explicit values, and WindowMessageStr below has exactly
			/// one entry per member in the same order (30 each). A member inserted here needs its
			/// text inserted at the same index there.
			/// </summary>
			Test1,
			Test2,
			/// <summary>ウィンドウが表示しきれなかった時に使用されていました。留めておきます</summary>
			Test3,
			/// <summary>クリムゾンクリスタル不足エラー</summary>
			ErrorStone,
			/// <summary>不正なデータ</summary>
			ErrorInvalidData,
			/// <summary>拡張フレーム不足</summary>
			ErrorLimitedFrame,
			/// <summary>通信エラー</summary>
			ErrorCommunication,
			/// <summary>メモリア保存・新規</summary>
			MemoriaSaveNewData,
			/// <summary>メモリア保存・上書き</summary>
			MemoriaSaveOverWrite,
			/// <summary>メモリア保存・既存データと同じ</summary>
			MemoriaSaveSameData,
			/// <summary>メモリア拡張枠購入確認</summary>
			MemoriaExtensionFrame,
			/// <summary>データダウンロード確認・WiFi</summary>
			DownloadStartMB,
			/// <summary>データダウンロード確認・3G4G</summary>
			DownloadStartKB,
			/// <summary>Voiceデータダウンロード確認・WiFi</summary>
			DownloadStartVoiceMB,
			/// <summary>Voiceデータダウンロード確認・3G4G</summary>
			DownloadStartVoiceKB,
			/// <summary>ダウンロードエラー・リストのダウンロードでWEB上エラー  or  ErrorTipSetのParse時にエラー</summary>
			DownloadErrorListWWW,
			/// <summary>ダウンロードエラー・DataWWWの処理と通信で送られたリストを比べて、新しいデータがなかった時</summary>
			DownloadErrorNewList,
			/// <summary>ダウンロードエラー・WEB上に問題</summary>
			DownloadWebError,
			/// <summary>ダウンロードエラー・ClearDataも含めてDownloadが行われたときに複製エラー</summary>
			DownloadPostError,
			/// <summary>ダウンロードエラー・リストの上書き保存に失敗した場合</summary>
			DownloadErrorSaveList,
			/// <summary>データの削除エラー</summary>
			DownloadDeleteError,
			/// <summary>シナリオボイスのダウンロード確認</summary>
			DownloadScenarioVoice,
			/// <summary>ボイスのアンロック確認</summary>
			AlbumVoiceRelease,
			/// <summary>限定ショップ表示</summary>
			ShopLimitedShop,
			/// <summary>giefshopから個別ダウンロード場合にリストの上書きを禁止・個別データのダウンロードは更新処理</summary>
			TitleDataReDownload,
			/// <summary>giefshopから個別ダウンロード場合にリストの上書きを禁止・個別データのダウンロードは更新処理</summary>
			TitleDataRecovery,
			/// <summary>titlemenubox</summary>
			TitleDataInheriting,
			/// <summary>titlemenubox</summary>
			TitleMenu,
			/// <summary>advquickload</summary>
			AdvQuickLoad,
			/// <summary>advtitle</summary>
			AdvTitle,
		}

		/// <summary>
		/// Each entry is a comma-separated list of Key:Value pairs using the keys Jewel, Item,
		/// Title and Message. Message is always last, and its text holds newlines and rich-text
		/// tags but no ASCII comma. The words Jewel and Item and the @ sign appear inside message
		/// text, and @ is also the Jewel value of entry 2. Array.AsReadOnly wraps the array, so
		/// callers can read entries but not replace them.
		/// </summary>
		public static readonly ReadOnlyCollection<string> WindowMessageStr = Array.AsReadOnly( new string[]
			{
			"Jewel:100,Title:テスト,Message:これはテストです。\n\nあなたは何歳ですか？\n僕は１０歳だから、お母さんに課金して良いか聞いています。\nだから、あなたも聞いてください。\n\nJewel個消費しますがよろしいですか？",
			"Jewel:100,Item:1,Title:テスト,Message:これはテストです。\n\nあなたは何歳ですか？\n僕は１０歳だから、お母さんに課金して良いか聞いています。\nだから、あなたも聞いてください。\n\nクリムゾンクリスタル Jewel個、またはアイテム Item個消費しますがよろしいですか？",
			"Jewel:@,Title:テスト,Message:これはテストです。\nクリムゾンクリスタルはJewel消費します。",
			"Title:エラー,Message:資金不足です。",
			"Title:エラー,Message:不正なデータです。",
			"Title:エラー,Message:拡張枠がいっぱいです。",
			"Title:通信エラー,Message:通信エラーが発生しました。\nもう一度通信を行いますか？",
			"Jewel:5,Title:メモリア保存確認,Message:クリムゾンクリスタルを Jewel 消費してメモリアを保存します。\nよろしいですか？",
			"Jewel:5,Title:メモリア上書き保存確認,Message:クリムゾンクリスタルを Jewel 消費してメモリアに上書き保存します。\nよろしいですか？",
			"Jewel:5,Title:メモリア重複保存確認,Message:既に同じメモリアが保存されています。\n\nクリムゾンクリスタルを Jewel 消費してメモリアに上書き保存します。\nよろしいですか？",
			"Jewel:5,Title:メモリア保存枠の拡張確認,Message:クリムゾンクリスタルを Jewel 消費して保存枠を拡張します。\nよろしいですか？",
			"Title:データのダウンロード,Message:データのダウンロードを開始します。\n\nデータサイズ：約@MB\n\n"+recommend_beg+"Wi-Fi環境下でのダウンロードをお勧めします"+recommend_end,
			"Title:データのダウンロード,Message:データのダウンロードを開始します。\n\nデータサイズ：約@KB",
			"Title:ボイスデータのダウンロード,Message:ボイスデータのダウンロードを開始します。\n\nデータサイズ：約@MB\n\n"+recommend_beg+"Wi-Fi環境下でのダウンロードをお勧めします"+recommend_end,
			"Title:ボイスデータのダウンロード,Message:ボイスデータのダウンロードを開始します。\n\nデータサイズ：約@KB",
			"Title:ダウンロードエラー,Message:リストの通信に失敗しました。",
			"Title:ダウンロードエラー,Message:リストの取得に失敗しました。",
			"Title:ダウンロードエラー,Message:データのダウンロードに失敗@しました。\n(+)",
			"Title:ダウンロードエラー,Message:ダウンロードしたデータが正しくありませんでした。",
			"Title:ダウンロードエラー,Message:リストの保存に失敗しました。",
			"Title:データの削除エラー,Message:データの削除に失敗しました。",
			"Title:シナリオボイスのダウンロード,Message:シナリオボイスをダウンロードしますか？\n\n"+recommend_beg+"ダウンロードしない場合はシステムボイスデータがダウンロードされます"+recommend_end,
			"Jewel:5,Title:ボイス解放,Message:ボイスを解放しますか？",
			"Title:限定ショップ,Message:限定ショップはオープンしていません。\nバトルまたはクエストのクリア時に\nオープンすることがあります。\n\n<size=24><color=#00b4ffff>本日のオープン回数\u3000@\u3000回</color></size>",
			"Title:データ再取得,Message:アプリが動作しなくなったり、画像の表示がおかしく\nなった場合にお試しください。\n\n"+warning_beg+"ゲームデータは削除されません。"+warning_end+"\n\n<size=20>＊大容量の通信が発生しますので、Wi-Fi環境下での通信をお勧めします＊</size>",
			"Title:データ修復,Message:保存されたデータを削除すると動作が軽くなることがあります。\nプレイ中のゲームデータは削除されません。\nデータ修復後は再度データをダウンロードします。\n\n<size=20>＊通信状況によりダウンロードに時間がかかる場合があります＊</size>\n\nデータ修復を行いますか？",
			"Title:データ引継ぎ,Message:dummy",
			"Title:メニュー,Message: ",
			"Title:確認,Message:クイックロードします。\nよろしいですか。",
			"Title:確認,Message:タイトルへ戻ります。\nよろしいですか。",
			} );

		/// <summary>
		/// Rich-text wrapper for the smaller recommendation lines. Because it is const,
		/// WindowMessageStr above can use it even though it is declared later.
		/// </summary>
		private const string recommend_beg = "<size=20>＊";
		private const string recommend_end = "＊</size>";

		/// <summary>
		/// Red-colour wrapper for warnings, used around one line of the TitleDataReDownload
		/// message.
		/// </summary>
		private const string warning_beg = "<color=red>※";
		private const string warning_end = "</color>";

        /// <summary>
        /// The base addresses end in a slash, so endpoint and bundle names can be appended by
        /// concatenation.
        /// </summary>
        public const string PROJECT_URL = "https://game-server.example/ald/api/";
        public const string ASSET_PROJECT_URL = "https://game-server.example/ald/AssetBundles/";
        public const string TEST_URL = "https://game-server.example/ald/api/test.php";
        public const string PublicKey = "YOUR_LICENSE_PUBLIC_KEY";
        
		public const string ReplaceProductName = "(天鏡のアルデラミンROAD OF ROYAL KNIGHTS)";

    }
}
