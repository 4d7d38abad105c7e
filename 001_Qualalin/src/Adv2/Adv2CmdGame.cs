/*
 * Script command handlers for the adventure engine. Each class derives from Adv2CmdBase, reads its
 * string arguments from msg.argument, and acts on shared game state reached through the
 * QualalinGame singleton: sound, counters, per-character trust, label jumps, tweens and Lucy's
 * display. Sound, tween and Lucy display commands write the value they applied back into
 * gbal.adv2.scriptCmd. Branch commands compare trust values and call engine.Command.NextLabel.
 * Some commands end with base.Run(), while the branch, counter and trust commands do not.
 */
using UnityEngine;
using System;
using System.Reflection ;
using System.Collections ;
using System.Collections.Generic ;
using System.Linq ;
using Qualalin.Game;
using Qualalin.Util ;

namespace Qualalin.Adv2 {
	/// <summary>
	/// BGM
	/// <para>
	/// SBGM №  BGMにセットする【E_BGM=""】※@SBGM , 1 , BGM_STTLE_L_01
	/// </para>
	/// </summary>
	public class Adv2CmdSBGM : Adv2CmdBase {
		/// <summary>
		/// argument[0] is resolved through BgmCmd.GetValue, so the resolved name, not the raw
		/// argument, is what gets played and stored together with defindx.
		/// </summary>
		public override void Run() {
			// 内部値取得
			string	szBgm = SingletonMonoBehaviour<QualalinGame>.Instance.gbal.adv2.scriptCmd.BgmCmd.GetValue ( msg.argument[0] ) ;
			// Nothing is played or stored unless the resolved name is non-empty and names a member
			// of the BGM enum, but base.Run() still runs either way.
			if ( szBgm != "" && EnumTryParse ( "BGM" , szBgm )) {
				Play ( szBgm ) ;
				// 現在値を保持
				SingletonMonoBehaviour<QualalinGame>.Instance.gbal.adv2.scriptCmd.BgmCmd.SetValue ( szBgm, defindx ) ;
			}
			base.Run();
		}
		public static void Play ( string szName ) {
			SoundUtil.Bgm.Play ( szName ) ;
		}
	}

	/// <summary>
	/// SE
	/// SESE(Enum.Ese資料ファイル ,Enum.Ese) Enum.Eseに対応するSEを鳴らす
	/// </summary>
	public class Adv2CmdSESE : Adv2CmdBase {
		public override void Run() {
			
			// 内部値取得
			string	szEse = SingletonMonoBehaviour<QualalinGame>.Instance.gbal.adv2.scriptCmd.EseCmd.GetValue ( msg.argument[0] ) ;
			// The same gate as SBGM applies: an empty or unknown ESE name skips both playback and
			// the EseCmd update.
			if ( szEse != "" && EnumTryParse ( "ESE" , szEse )) {
				Play ( szEse ) ;
				// 現在値を保持
				SingletonMonoBehaviour<QualalinGame>.Instance.gbal.adv2.scriptCmd.EseCmd.SetValue ( szEse, defindx ) ;
			}
			base.Run();
		}
		public static void Play ( string szName ) {
			SoundUtil.Ese.Play ( szName ) ;
		}
	}

	/// <summary>
	/// デフォルトSEを再生する
	/// </summary>
    public class Adv2CmdSNSE : Adv2CmdBase {
        public override void Run () {
			// While message skip is on, this returns without playing and without calling
			// base.Run().
			if ( engine.Input.MsgSkipFlag ) { return ; }
            string szName = msg.argument[0] ;
            if ( EnumTryParse ( "NSE" , szName ) ) {
                SoundUtil.Nse.Play ( szName ) ;
            }
            base.Run();
        }
    }

	/// <summary>
	/// メモリにデフォルトSEを再生する
	/// </summary>
    public class Adv2CmdSMEM : Adv2CmdBase {
		public override void Run() {
			if ( engine.Input.MsgSkipFlag ) { return ; }
			// 音を鳴らす
			string	szSse = msg.argument[0] ;
			if ( EnumTryParse ( "SSE" , szSse ) ) {
				SoundUtil.Sse.Play ( szSse ) ;
			}
			base.Run();
		}
	}
	
	/// <summary>
	/// CCTER
	/// CCTER № ＣＣＴＥＲ増減変数【E_CC】※@CCTER , CCTER_Priso01 , 100 , Ccter.EQU 
	/// </summary>
	public class Adv2CmdXCCTER : Adv2CmdBase {
		public override void Run () {
			int	idx ;
			int	iVal ;
			// argument[0] must resolve to a CC enum index and argument[1] to an int. argument[2]
			// has the form "Ccter.EQU", and the part after the dot selects Set, Sub or Add.
			if ( UsrDef.EnumTryParse ( "CC" , msg.argument[0] , out idx ) ) {
				if ( int.TryParse ( msg.argument[1] , out iVal ) ) {
					string[]	strs = msg.argument[2].Split('.');
					// 操作の切り分け
					if ( Enum.IsDefined ( typeof ( Adv2Enum.Ccter ) , strs[1] ) ) {
						switch ( (Adv2Enum.Ccter)Enum.Parse ( typeof ( Adv2Enum.Ccter ) , strs[1] ) ) {
						case Adv2Enum.Ccter.EQU :
							SingletonMonoBehaviour<QualalinGame>.Instance.gbal.ccter.Set ( idx , iVal ) ;
							break ;
						case Adv2Enum.Ccter.MNS :
							SingletonMonoBehaviour<QualalinGame>.Instance.gbal.ccter.Sub ( idx , iVal ) ;
							break ;
						case Adv2Enum.Ccter.PLS :
							SingletonMonoBehaviour<QualalinGame>.Instance.gbal.ccter.Add ( idx , iVal ) ;
							break ;
						}
					}
				}
			}
			// CheckLimit runs on every path, including when any parse fails, and base.Run() is not
			// called.
			SingletonMonoBehaviour<QualalinGame>.Instance.gbal.CheckLimit () ; 
		}
	}
	
	/// <summary>
	/// THRABL/後暗部ABLシーケンス
	/// ABL № キャラＩＤ【E_ID】への信頼増減変数※@ABL , ID_Sel , 1 , "DashA" ，指定した増減値の分、指定したキャラクターIDへの信頼増減変数が増減される
	/// </summary>
	public class Adv2CmdXABL : Adv2CmdBase {
		
		public Adv2CmdXABL () : base ( true , Adv2CmdBase.RunType.Void , Adv2CmdBase.RunType.Void ) {
		}
		
		/// <summary>
		/// ABAリアルタイム演出
		/// </summary>
		/// <returns></returns>
		IEnumerator CoEffect () {
			yield return null ;
		}
		/// <summary>
		/// Run() applies the trust change synchronously, then CoEffect waits a single frame.
		/// </summary>
		public override IEnumerator CoRun() {
			Run();
            yield return CoEffect();
        }
		public override void Run() {
			int	idx ;
			if ( ! UsrDef.EnumTryParse ( "ID" , msg.argument[0] , out idx ) ) {
				SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.CheckLimit () ; 
				return ;
			}
			int	val ;
			// argument[1] may be a literal int or a DEF enum name. If it is neither, val becomes
			// 0, trust is left unchanged and only CheckLimit runs.
			if ( int.TryParse ( msg.argument[1] , out val ) == false ) {
				if ( UsrDef.EnumTryParse ( "DEF" , msg.argument[1] , out val ) == false ) {
					val = 0 ;
				}
			}
			if ( val != 0 ) {
				// Trust changes only when GetStatusExist for this character casts to 0.
				if ( (int)SingletonMonoBehaviour<QualalinGame>.Instance.gbal.param.GetStatusExist ( (PrjAssign.idCHR)idx ) == 0 ) {
					// 信頼度変更
					SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.trust[idx] += val ;
					// 演出的な音
					if ( val < -10 ) {
						SoundUtil.Sse.Play ( "SSE_012" ) ;
					}
					else if ( val < 0 ) {
						SoundUtil.Sse.Play ( "SSE_011" ) ;
					}
					else if ( val > 10 ) {
						SoundUtil.Sse.Play ( "SSE_010" ) ;
					}
					else {
						SoundUtil.Sse.Play ( "SSE_009" ) ;
					}
				}
			}
			SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.CheckLimit () ; 
		}
	}
	
	/// <summary>
	/// GABL/神戦分岐シーケンス
	/// GABL № キャラＩＤ【E_ID】の信頼度【値 e.g.100】以上ならば指定したラベル
	/// </summary>
	public class Adv2CmdGABL : Adv2CmdBase {
		public override void Run() {
			
			// The jump to argument[2] happens when trust is at least the threshold. Any parse
			// failure returns without jumping.
			if ( ! UsrDef.EnumTryParse ( "ID" , msg.argument[0] , out int idx ) ) { return ; }
			if ( ! int.TryParse ( msg.argument[1] , out int val ) ) { return ; }
			
			if ( SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.trust[idx] >= val ) {
				engine.Command.NextLabel ( msg.argument[2] ) ;
			}
		}
	}
	
	/// <summary>
	/// CABL/神戦分岐シーケンス
	/// CABL №比較①キャラＩＤ【E_ID】の信頼度№比較②キャラＩＤ【E_ID】の信頼度※@CABL , ID_Deu , ID_Nit , Label_Deu_Nit_More
	/// </summary>
	public class Adv2CmdCABL : Adv2CmdBase {
		public override void Run() {

			if ( ! UsrDef.EnumTryParse ( "ID" , msg.argument[0] , out int idx1 ) ) { return ; }
			if ( ! UsrDef.EnumTryParse ( "ID" , msg.argument[1] , out int idx2 ) ) { return ; }
			
			// Ties count as a pass, so equal trust still jumps to argument[2].
			if ( SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.trust[idx1] >= SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.trust[idx2] ) {
				engine.Command.NextLabel ( msg.argument[2] ) ;
			}
		}
	}
	
	/// <summary>
	/// 神戦シーン分岐シーケンス
	/// GODR  № 比較対象【E_Godr】№ キャラＩＤ【E_ID】№ 比較対象【E_Godr】№ 信頼度【値 e.g.100】№ ラベル【Label】※ 優先順位が高い比較対象と対象キャラクタ,比較値より"ラベル"へ飛ぶ。
	/// @GODR, Godr1st, ID_Deu, Godr2nd, 100, Odr_1st
	/// </summary>
	public class Adv2CmdGODR : Adv2CmdBase {
		
		public override void Run () {
			// Trust slots 0 through 10 are scanned, one for each character.
			int	max = 11 ;
			
			// 0.比較対象
			if ( ! Array.Exists ( System.Enum.GetNames ( typeof ( Adv2Enum.Godr ) ) , x => x == msg.argument[0] ) ) { return ; }
			// 1.対象キャラ
			if ( ! UsrDef.EnumTryParse ( "ID" , msg.argument[1] , out int idx1 ) ) { return ; }
			// 2.比較
			if ( ! Array.Exists ( System.Enum.GetNames ( typeof ( Adv2Enum.Godr ) ) , x => x == msg.argument[2] ) ) { return ; }
			// 3.比較式
			if ( ! int.TryParse ( msg.argument[3] , out int val ) ) { return ; }

			int[]	arry = new int[max] ;				// キャラ分必要
			int		idx = 0 ;							// 信頼度制限以下は入れない！
			for ( int i = 0 ; i < max ; i++ ) {
				if ( SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.trust[i] >= val ) {
					// Each key packs trust and slot index so that one sort orders by trust, with
					// the lower index winning ties. For example, trust 50 at slot 3 gives 5097 and
					// at slot 7 gives 5092, so slot 3 ranks higher.
					arry[idx] = SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.trust[i] * 100 + ( 99 - i ) ;
					idx = idx + 1 ;
				}
			}
			// 要素がなければ出る
			if ( idx <= 0 ) { return ; }
			
			// Only the first idx filled entries are sorted ascending and then reversed, so rank 0
			// holds the highest trust.
			Array.Sort ( arry , 0 , idx ) ;
			Array.Reverse ( arry , 0 , idx ) ;
			int		rnk = 0 ;
			// argument[2] was already checked against the Godr names, and these case strings
			// select a rank. Any other name falls back to first place.
			switch ( msg.argument[2] ) {
			case "_1ST" : rnk = GetIndex ( 0 , idx , "1ST" ) ; break ;
			case "_2ND" : rnk = GetIndex ( 1 , idx , "2ND" ) ; break ;
			case "_3RD" : rnk = GetIndex ( 2 , idx , "3RD" ) ; break ;
			case "_4TH" : rnk = GetIndex ( 3 , idx , "4TH" ) ; break ;
			// _LOW takes the last qualifying entry, which is the lowest trust at or above val.
			case "_LOW" : rnk = idx - 1 ; break ;		// は配列0からだから-1
			default : rnk = GetIndex ( 0 , idx , "1ST" ) ; break ;
			}
			// 99 minus the last two digits of the key recovers the slot index, which is then
			// compared with the target character.
			if ( 99 - arry[rnk] % 100 == idx1 ) {
				engine.Command.NextLabel ( msg.argument[4] ) ;
			}
		}
		
		/// <summary>
		/// Returns iMax when at least iMax+1 characters qualified, otherwise 0. For example, _3RD
		/// with only 2 qualifiers compares the top-ranked character instead.
		/// </summary>
		int GetIndex ( int iMax , int iIdx , string szCmnt ) {
			if ( iIdx >= iMax + 1 ) {
				return ( iMax ) ;		// Max内であれば計算してそのまま受け取る
			}
			else {
				return ( 0 ) ;			// Max外であれば0を返す
			}
		}
	}


	/// <summary>
	/// GTRSID/神託AD分岐ラベル
	/// GTRSID № ジャンプ先ラベル【Label】№キャラＩＤ【E_ID】№[比較対象ID]の内で最も信頼度が高いキャラＩＤが設定したキャラＩＤと一致するか
	/// 比較対象の中で最も信頼度が高いキャラが’キャラＩＤ【E_ID】’と一致すればLabelへ移動する。
	/// @GTRSID , Label2 , ID_Mar , 1 , -1  ：まりもの信頼値が誰よりも高ければ「Label2」まで飛ぶ
	/// </summary>
	public class Adv2CmdGTRSID : Adv2CmdBase {
		
		public override void Run () {
			int	iMaxV  = 0 ;
			int	iMaxID = 0 ;

			// 0 ジャンプ先ラベル
			// 1 一致条件
			// 2 ～ 比較対象キャラ
			// 最終 -1 (配列引数では表記できないのでキャラクター以外の指定を行う)

			// 引数チェック
			// ↓ターゲットになるキャラクター。
			if ( ! UsrDef.EnumTryParse ( "ID" , msg.argument[1] , out int chridtgt ) ) { return ; }
			
			// Candidates run from argument 2 until a "-1" entry or the end of the list. Names that
			// fail to parse are skipped.
			for ( int i = 2 , max = msg.argument.Count ; i < max ; i++ ) {
				// 終端引数(終了の判定)
				if ( msg.argument[i] == "-1" ) {
					break ;
				}
				if ( UsrDef.EnumTryParse ( "ID" , msg.argument[i] , out int id ) ) {
					// Only strictly greater trust replaces the leader, so on ties the earlier
					// listed character wins. If no candidate has trust above 0, iMaxID stays 0.
					if ( SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.trust[id] > iMaxV ) {
						// 一番信頼度が高いキャラクター(今の所)
						iMaxV  = SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.trust[id] ;
						iMaxID = id ;
					}
				}
			}
			// チェック
			if ( iMaxID == chridtgt ) {
				engine.Command.NextLabel ( msg.argument[0] ) ;
			}
		}
	}

	/// <summary>
	///  ルーシー&本文位置調整
	/// </summary>
    public class Adv2CmdXPLACE : Adv2CmdBase {

		const float		FADE_TIME = 0.25f ;
		const float		WAIT_TIME = 3.0f ;

		// 実行
		public override void Run()  {
			// スキップ中はスキップ
			if ( IsSceneSkipping() ) { return ; }
			// 該当ビヘイビア取得(なければ抜ける)
			Adv2UiXPlace	place = engine.Mgr.GetOnObjClass<Adv2UiXPlace> ( "XPlace" ) ;
			// Draw is skipped when scene skipping is on or the XPlace object is absent. The XFNAME
			// and XLNAME placeholders in the text are replaced with the stored first and last
			// names.
			if ( place == null ) { return ; }

			// 描画
			place.Draw ( msg.GetArgument (0).Replace("XFNAME", SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.fname)
												.Replace("XLNAME", SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.lname),
						 FADE_TIME , WAIT_TIME ) ;
		}
	}
	

	/// <summary>
	/// コメント表示
	/// 黒帯コメント欄を開き、待機後に閉じる。
	/// </summary>
	public class Adv2CmdXCMNT : Adv2CmdBase {
		
		const float		FADE_TIME = 0.25f ;

		public Adv2CmdXCMNT () : base ( true , Adv2CmdBase.RunType.Enumerator , Adv2CmdBase.RunType.Void ) {}
		
		// 実行
		public override IEnumerator CoRun()  {
			// 該当ビヘイビア取得(なければ抜ける)
			Adv2UiXCmnt		cmnt = engine.Mgr.GetOnObjClass<Adv2UiXCmnt> ( "XCmnt" ) ;
			if ( cmnt == null ) { yield break ; }
			
			// While messages are being skipped, the fade time drops to 0 so the comment opens and
			// closes instantly.
			float	fadetime = IsMsgSkipping() ? 0.0f : FADE_TIME ;
			string cmntstr = msg.GetArgument(0).Replace ( "XFNAME" , SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.fname )
			                                          .Replace ( "XLNAME" , SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.lname ) ;
			// 開く
			yield return cmnt.CoOpen ( cmntstr , fadetime ) ;
			// 待ち(スキップ検出可能)
			yield return engine.Input.CoBtnWaitDontMainMenu ( engine.Mgr.MsgAutoTimeFromText( cmntstr ) ) ;
			// 閉じる
			yield return cmnt.CoClose ( fadetime ) ;
		}
	}

	/// <summary>
	/// セッティングさせたシーンコマンドの実行
	/// </summary>
	public class Adv2CmdXTWEEN : Adv2CmdBase {
		public override void Run() {
			// The whole argument list forms the sequence. SeqIndex is read after TweenSequence so
			// it pairs the newly started sequence with its newline-joined arguments in scriptCmd.
			engine.Tween.TweenSequence ( msg.argument.ToArray() , 0.0f , false ) ;
			SingletonMonoBehaviour<QualalinGame>.Instance.gbal.adv2.scriptCmd.SetTweenCmd ( engine.Tween.SeqIndex , string.Join ("\n" , msg.argument ) ) ;
			base.Run();
		}
	}
	
	/// <summary>
	/// セッティングさせたシーンコマンドの終了待ち
	/// </summary>
	public class Adv2CmdXTWEEN_WAIT : Adv2CmdBase {

		public Adv2CmdXTWEEN_WAIT () : base ( true , Adv2CmdBase.RunType.Enumerator , Adv2CmdBase.RunType.Void ) {}
		
		public override IEnumerator CoRun() {
			// An unparsable argument leaves index at 0. CoRun polls IsPlaying once per frame.
			int.TryParse ( msg.argument[0] , out int index ) ;
			while ( engine.Tween.IsPlaying ( index ) ) {
				yield return null;
			}
		}
		
		public override void Run() {
			// ダイレクト実行する方法を実装
			int.TryParse ( msg.argument[0] , out int index ) ;
			// The direct path forces the tween to complete, then spins until IsPlaying reports
			// false.
			engine.Tween.Complete ( index ) ;
			// 終わるまでLoop
			while ( engine.Tween.IsPlaying ( index ) ) {}
		}
	}


	/// <summary>
	/// ルーシーアンカー位置を変える
	/// </summary>
	public class Adv2CmdXTWEEN_SET_APOS : Adv2CmdBase {
		public override void Run() {

			// err counts failed checks. The positions are computed regardless but are applied only
			// when both the Lucy type and the TweenPosType (with its "TweenPosType." prefix
			// stripped) are valid.
			int	err = 0 ;
			// 対象チェック
			if ( ! Lucy.TypeTryParse ( msg.argument[0] , out Lucy.Type type ) ) { err ++ ; }
			// タイプチェック
			if ( ! Enum.IsDefined ( typeof ( Adv2Tween.TweenPosType ) , msg.argument[1].Replace("TweenPosType.","") ) ) {
				err ++ ;
			}
			// 位置計算
			Adv2Tween.TweenPosType	postype ;

			float	posx = Adv2Tween.GetPos ( msg.argument[2] ) ;
			float	posy = Adv2Tween.GetPos ( msg.argument[3] ) ;
			// 問題なければ
			if ( err == 0 ) {
				// 相対座標の場合は加算
				postype = (Adv2Tween.TweenPosType)Enum.Parse ( typeof ( Adv2Tween.TweenPosType ) , msg.argument[1].Replace("TweenPosType.","")) ;
				// A Relative type adds the offsets to the current anchor. For example, a current
				// anchor of (100,50) with arguments 10 and -5 gives (110,45).
				if ( postype == Adv2Tween.TweenPosType.Relative ) {
					// 現状位置を受け取って加算する。
					Vector2 now = SingletonMonoBehaviour<QualalinGame>.Instance.lucy.GetInfoAnchorPos ( type ) ;
					posx = now.x + posx ;
					posy = now.y + posy ;
				}
				SingletonMonoBehaviour<QualalinGame>.Instance.lucy.SetInfoAnchorPos ( type , posx , posy ) ;
				// 現在値を保持
				SingletonMonoBehaviour<QualalinGame>.Instance.gbal.adv2.scriptCmd.SetLcyIntrAnchorPos ( type , posx , posy ) ;
			}
			base.Run();
		}
	}

	/// <summary>
	/// ルーシー表示色を変える
	/// </summary>
	public class Adv2CmdXTWEEN_SET_RGBA : Adv2CmdBase {
		public override void Run() {

			int	err = 0 ;
			// 対象チェック
			if ( ! Lucy.TypeTryParse ( msg.argument[0] , out Lucy.Type type ) ) { err ++ ; }
			// 計算結果
			if ( err == 0 ) {
				// Each channel is resolved by GetColor from the Lucy type, the channel and its
				// argument. The combined colour is applied and also stored in scriptCmd.
				float   r = Adv2Tween.GetColor ( type , Adv2Tween.TweenColor.R , msg.argument[1] ) ;
				float   g = Adv2Tween.GetColor ( type , Adv2Tween.TweenColor.G , msg.argument[2] ) ;
				float   b = Adv2Tween.GetColor ( type , Adv2Tween.TweenColor.B , msg.argument[3] ) ;
				float   a = Adv2Tween.GetColor ( type , Adv2Tween.TweenColor.A , msg.argument[4] ) ;
				Color	rgba = new Color ( r , g , b , a ) ;
				SingletonMonoBehaviour<QualalinGame>.Instance.lucy.SetImageRGBA ( type , rgba ) ;
				// 現在値を保持
				SingletonMonoBehaviour<QualalinGame>.Instance.gbal.adv2.scriptCmd.SetLcyIntrImageRGBA ( type , rgba ) ;
			}
			base.Run();
		}
	}
}
