/*
 * Commands that drive Lucy's expression and face mask through the QualalinGame lucy object.
 * EMOTE_SET resolves its target either from a character ID or from a Lucy type name and stores an
 * expression. EMOTE_RUN applies stored expressions, and EMOTE_WAI polls EmoteFinish every frame.
 * SPEFFECT uses Pre to choose its run mode: FACEMASK_FOT keeps the coroutine path with a timed
 * fade, while the other effects switch to the direct Run.
 */
using UnityEngine;
using System;
using System.Collections ;
using System.Collections.Generic ;
using DG.Tweening;
using Qualalin.Game;
using static Qualalin.Adv.AdvScript;
using Qualalin.Util;

namespace Qualalin.Adv2 {
	/// <summary>
	/// ルーシー表示状態制御
	/// EMOTE_SET № ルーシーの表情を指定する【E_デフォルトは""】※@EMOTE_SET , Lucy , _39MIN.20
	/// EMOTE_RUN       指定したルーシーの表情を更新する※@EMOTE_RUN
	/// EMOTE_WAI       段階的に変化する表情が完了するまで待機する※@EMOTE_WAI
	/// SPEFFECT        ルーシーに特殊効果を適用したり解除したりする※ゲーム用
	/// </summary>
	public class Adv2CmdXEMOTE_SET : Adv2CmdBase {
		public override void Run() {
			if ( IsSkipping() ) { return ; }
			
			Lucy.Type	idx ;	
			// かなり強引だが"ID"ならばCidでもぶち込む
			if ( msg.argument[0].Substring(0,2) == "ID" ) {
				if ( ! SingletonMonoBehaviour<QualalinGame>.Instance.lucy.GetLucyTypeByCid ( msg.argument[0] , out idx , true ) ) { return ; }
			}
			else {
				if ( ! Lucy.TypeTryParse ( msg.argument[0] , out idx ) ) { return ; }
			}
			SingletonMonoBehaviour<QualalinGame>.Instance.lucy.EmoteSet ( idx , msg.argument[ 1 ] ) ;
			base.Run();
		}
	}
	
	/// <summary>
	/// 表情更新
	/// </summary>
	public class Adv2CmdXEMOTE_RUN : Adv2CmdBase {
		public override void Run() {
			if ( IsSkipping() ) { return ; }
			SingletonMonoBehaviour<QualalinGame>.Instance.lucy.EmoteRun() ;
			base.Run();
		}
	}
	
	/// <summary>
	/// 表情が完了するまで待機
	/// </summary>
	public class Adv2CmdXEMOTE_WAI : Adv2CmdBase {
		public Adv2CmdXEMOTE_WAI () : base ( true , Adv2CmdBase.RunType.Void , Adv2CmdBase.RunType.Void ) {
		}
		public override IEnumerator CoRun () {
			// Checked once per frame until EmoteFinish reports true.
			while ( ! SingletonMonoBehaviour<QualalinGame>.Instance.lucy.EmoteFinish() ) {
				yield return null;
			}
		}
	}
	
	/// <summary>
	/// 特殊効果
	/// SpEffectType に基づき効果適用を制御する
	/// </summary>
	public class Adv2CmdXSPEFFECT : Adv2CmdBase {
		
		public enum SpEffectType {
			FACEMASK_ON,
			FACEMASK_OFF,
			FACEMASK_FOT,
		} ;
		
		public Adv2CmdXSPEFFECT () : base ( true , Adv2CmdBase.RunType.Enumerator , Adv2CmdBase.RunType.Void ) {
		}
		public override Adv2CmdBase.RunType Pre ( Qualalin.Adv.AdvScript.Data.Message cMsg ) {
			Adv2CmdBase.RunType	runtype = base.Pre ( cMsg ) ;
			// フェードアウト以外は即時実行
			if ( msg.argument[0] != "SpEffectType.FACEMASK_FOT" ) {
				runtype = Adv2CmdBase.RunType.Void ;
			}
			return runtype ;
		}
		public override IEnumerator CoRun () {		
			// 型変換
			SpEffectType	spetype ;
			if ( ! Enum.TryParse ( msg.argument[0].Replace("SpEffectType.","") , out spetype ) ) { yield break ; }
			Lucy.Type	lucytype ;
			if ( ! Lucy.TypeTryParse ( msg.argument[1] , out lucytype ) ) { yield break ; }
			
			if ( spetype == SpEffectType.FACEMASK_FOT ) {
				float	ftime = 0.0f ;
				// The mask degree falls from 1 toward 0 over duration seconds. For example, with
				// duration 2 at 60 fps, ftime rises by about 0.0083 per frame, taking roughly 120
				// frames.
				float	duration = float.Parse ( msg.argument[2] ) ;
				while ( ftime < 1.0f ) {
					ftime += Time.deltaTime / duration ;
					SingletonMonoBehaviour<QualalinGame>.Instance.lucy.SetFaceMaskDeg ( lucytype , true , 1.0f - ftime ) ;
					yield return null ;
				}
				// The final frame can push 1 - ftime below 0, so the degree is forced to exactly 0
				// before the mask is switched off.
				SingletonMonoBehaviour<QualalinGame>.Instance.lucy.SetFaceMaskDeg ( lucytype , true , 0.0f ) ;
				SingletonMonoBehaviour<QualalinGame>.Instance.lucy.UseFaceMask ( lucytype , true , false ) ;
			}
			else { yield break ; }
		}
		public override void Run() {
			SpEffectType	spetype ;
			if ( ! Enum.TryParse ( msg.argument[0].Replace("SpEffectType.","") , out spetype ) ) { return ; }
			Lucy.Type	lucytype ;
			if ( ! Lucy.TypeTryParse ( msg.argument[1] , out lucytype ) ) { return ; }
			switch ( spetype ) {
			case SpEffectType.FACEMASK_ON:
				// The flag argument is true only when argument[2] is exactly "Operand.C_TRUE".
				SingletonMonoBehaviour<QualalinGame>.Instance.lucy.UseFaceMask ( lucytype , msg.argument[2] == "Operand.C_TRUE" , true ) ;
				break ;
			case SpEffectType.FACEMASK_OFF:
				SingletonMonoBehaviour<QualalinGame>.Instance.lucy.UseFaceMask ( lucytype , msg.argument[2] == "Operand.C_TRUE" , false ) ;
				break ;
			case SpEffectType.FACEMASK_FOT:
				// On the direct path, FACEMASK_FOT skips the fade and jumps straight to the end
				// state the coroutine reaches.
				SingletonMonoBehaviour<QualalinGame>.Instance.lucy.UseFaceMask ( lucytype , true , false ) ;
				break ;
			}
			base.Run();
		}
	}
}
