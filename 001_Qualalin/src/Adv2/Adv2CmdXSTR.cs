/*
 * Plays the movie named in argument[0] and waits until its end callback clears playing. When
 * argument[1] is "0", Fade.BlackOff is called before playback and BlackOn after it.
 */
using System.Collections;
using Qualalin.Game;
namespace Qualalin.Adv2{
public class Adv2CmdXSTR:Adv2CmdBase{
	bool playing;
	public Adv2CmdXSTR():base(true,RunType.Enumerator,RunType.Void){
	}
	public override IEnumerator CoRun(){

		int movflag;
		// Nothing happens when argument[0] is not a known MOV name.
		if ( UsrDef.EnumTryParse( "MOV" , msg.argument[0] , out movflag ) ){
			if(msg.argument[1]=="0"){
				SingletonMonoBehaviour<Util.Fade>.Instance.BlackOff(null);
			}
			// Option 3 is passed when this movie's stream flag is already set and 0 otherwise. The
			// flag is set only after Play, so the first viewing gets 0.
			uint playOption=(QualalinGame.Instance.penv.streams.Get(movflag)?3u:0u);
			// playing is set before Play so that MovieEnd clears the flag that the wait loop
			// checks.
			playing=true;
			// The file name is argument[0] lowercased with "mov_" removed, so "MOV_ABC" gives
			// "abc".
			Lib.QualalinLib.Instance.mwsfd.Play( msg.argument[0].ToLower().Replace("mov_",""), playOption , MovieEnd,engine.movieScreenImageObj ,false);
			QualalinGame.Instance.penv.streams.Set(movflag);
				while(playing)yield return null;
				if(msg.argument[1]=="0"){
					SingletonMonoBehaviour<Util.Fade>.Instance.BlackOn(null);
				}
		}
	}
	void MovieEnd(){
		playing=false;
	}
}
}
