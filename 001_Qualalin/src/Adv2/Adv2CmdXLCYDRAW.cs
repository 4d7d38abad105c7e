/*
 * Draws Lucy layers from a list of subcommands, one per argument, each parsed by TryParseCmd.
 * XLCYINIT calls lucy.Init, XLCYLOAD loads a look for a layer, XLCYFADE waits on CoFade, XLCYFIND
 * calls FindSet, and XLCYFLAG sets the transition type. Both paths record looks in scriptCmd
 * through GetLookDef, but Run neither loads nor fades.
 */
using System.Collections;
using Qualalin.Game;
namespace Qualalin.Adv2{
public class Adv2CmdXLCYDRAW:Adv2CmdBase{
	public Adv2CmdXLCYDRAW():base(true,RunType.Enumerator,RunType.Void){
	}
	public override IEnumerator CoRun(){
		int argcnt=msg.argument.Count;
		// Holds the last XLCYFLAG value and starts empty. The EGP clearing after a fade therefore
		// needs the flag to come earlier in the list.
		string transitiontype="";
		for ( int i = 0 ; i < argcnt ; i++ ) {
			string[] arg2;
			Adv2Enum.Cmd eCmd;
			TryParseCmd(msg.argument[i],out eCmd,out arg2);
			switch(eCmd){
			case Adv2Enum.Cmd.XLCYINIT:
				QualalinGame.Instance.lucy.Init();
				break;
			case Adv2Enum.Cmd.XLCYLOAD:{
				string szLook=arg2[2];
				Game.Lucy.Type eLucyType;
				// szLook is passed by ref, so GetLucyType can rewrite it while it resolves arg2[1]
				// to a layer. NON means no layer, and the step is then skipped.
				QualalinGame.Instance.lucy.GetLucyType(arg2[1],ref szLook,out eLucyType);
				if(eLucyType!=Game.Lucy.Type.NON ){
					// A load runs for a visible look, meaning not "-1" and not ending in _NON or
					// _OFF. It also runs when the layer already has a file name, so a hide request
					// reaches a layer that shows something. A _OFF look on a layer with no file is
					// skipped.
					if((szLook!="-1" && !szLook.EndsWith("_NON") && !szLook.EndsWith("_OFF"))//非表示設定以外
					|| (!string.IsNullOrEmpty( QualalinGame.Instance.lucy.GetFileName( eLucyType ) ))//前回読込成功状態
					){
						szLook=GetLookDef( eLucyType , szLook );
						yield return QualalinGame.Instance.lucy.CoLoad( eLucyType , szLook );
					}
				}
				break;
			}
			case Adv2Enum.Cmd.XLCYFADE:{
				float time=Adv2CommandBase.GetTime( arg2[2] , 0.25f );
				yield return QualalinGame.Instance.lucy.CoFade(time);
				// After a fade under "TransitionType.EGP", the stored command of every layer from
				// BUST up to but not including MAX is cleared.
				if(transitiontype=="TransitionType.EGP"){
					for(Game.Lucy.Type lcytype=Game.Lucy.Type.BUST;(int)lcytype<(int)Game.Lucy.Type.MAX;lcytype++){
						QualalinGame.Instance.gbal.adv2.scriptCmd.SetLcyCmd(lcytype,"");
					}
				}
			}break;
			case Adv2Enum.Cmd.XLCYFIND:
				QualalinGame.Instance.lucy.FindSet(arg2[1]);
				break;
			case Adv2Enum.Cmd.XLCYFLAG:
				QualalinGame.Instance.lucy.SetTransitionType(arg2[1]);
				transitiontype=arg2[1];
				break;
			}
		}
	}
	/// <summary>
	/// Replays the list without loading or fading. XLCYLOAD only records arg2[2], after parsing
	/// arg2[1] directly as a Lucy.Type. XLCYFADE and XLCYFLAG have no effect here.
	/// </summary>
	public override void Run(){
		int argcnt=msg.argument.Count;
		Game.Lucy.Type eLcyType;
		for ( int c = 0 ; c < argcnt ; c++ ) {
			string[] arg2;
			Adv2Enum.Cmd eCmd;
			TryParseCmd( msg.argument[c] , out eCmd , out arg2 );
			switch( eCmd ){
			case Adv2Enum.Cmd.XLCYFLAG:
				break;
			case Adv2Enum.Cmd.XLCYINIT:{
				QualalinGame.Instance.lucy.Init();
				}break;
			case Adv2Enum.Cmd.XLCYLOAD:
				if(TryParseEnum<Game.Lucy.Type>(arg2[1],out eLcyType)){
					GetLookDef( eLcyType , arg2[2] );
				}
				break;
			case Adv2Enum.Cmd.XLCYFIND:
				QualalinGame.Instance.lucy.FindSet(arg2[1]);
				break;
			}
		}
	}
	/// <summary>
	/// Stores the argument and the look in scriptCmd and returns the argument unchanged. szLook
	/// equals szArg here, so both records hold the same text.
	/// </summary>
	string GetLookDef( Game.Lucy.Type eLcyType , string szArg ){
		string szLook=szArg;
		QualalinGame.Instance.gbal.adv2.scriptCmd.SetLcyArg( eLcyType , szArg );
		QualalinGame.Instance.gbal.adv2.scriptCmd.SetLcyCmd( eLcyType , szLook );
		return szLook;
	}
}
}
