/*
 * Runs fade steps in argument order, each parsed by TryParseCmd into a command and its parts, with
 * arg2[1] as the value. XFTS picks the mask texture, XFOT and XFIN fade to or from black, and XWOT
 * and XWIN fade to or from white. XFED stops all sound and fades to black.
 */
using System;
using System.Collections;
using Qualalin.Util;

namespace Qualalin.Adv2{
public class Adv2CmdXFADE:Adv2CmdBase{
	public Adv2CmdXFADE():base(true,RunType.Enumerator,RunType.Void){
	}
	public override IEnumerator CoRun(){
		bool fot = false;
		int argcnt=msg.argument.Count;
		Fade.MaskTexture masktex=Fade.MaskTexture.None;
		// Each fade is awaited before the next step starts, so a mask chosen by XFTS affects only
		// the steps after it.
		for ( int i = 0 ; i < argcnt ; i++ ) {
			string[] arg2;
			Adv2Enum.Cmd eCmd;
			TryParseCmd(msg.argument[i],out eCmd,out arg2);
			switch(eCmd){
			case Adv2Enum.Cmd.XFTS:
				// A mask name that does not parse falls back to None rather than keeping the
				// previous mask.
				if(!TryParseEnum<Fade.MaskTexture>(arg2[1],out masktex)){
					masktex=Fade.MaskTexture.None;
				}
				break;
			case Adv2Enum.Cmd.XFOT:
				switch(masktex){
				// SideR and SideD use the _R fade calls. Every other mask, None included, uses the
				// plain calls.
				case Fade.MaskTexture.SideR:
				case Fade.MaskTexture.SideD:
					yield return SingletonMonoBehaviour<Fade>.Instance.CoBlackOut_R(masktex,GetTime(arg2[1]));
					break;
				default:
					yield return SingletonMonoBehaviour<Fade>.Instance.CoBlackOut(masktex,GetTime(arg2[1]));
					break;
				}
				// fot is never reset inside the loop, so after any out-fade the name window and
				// face are switched off again after every later step.
				fot=true;
				break;
			case Adv2Enum.Cmd.XFIN:
				switch(masktex){
				case Fade.MaskTexture.SideR:
				case Fade.MaskTexture.SideD:
					yield return SingletonMonoBehaviour<Fade>.Instance.CoBlackIn_R(masktex,GetTime(arg2[1]));
					break;
				default:
					yield return SingletonMonoBehaviour<Fade>.Instance.CoBlackIn(masktex,GetTime(arg2[1]));
					break;
				}
				break;
			case Adv2Enum.Cmd.XWOT:
				switch(masktex){
				case Fade.MaskTexture.SideR:
				case Fade.MaskTexture.SideD:
					yield return SingletonMonoBehaviour<Fade>.Instance.CoWhiteOut_R(masktex,GetTime(arg2[1]));
					break;
				default:
					yield return SingletonMonoBehaviour<Fade>.Instance.CoWhiteOut(masktex,GetTime(arg2[1]));
					break;
				}
				fot=true;
				break;
			case Adv2Enum.Cmd.XWIN:
				switch(masktex){
				case Fade.MaskTexture.SideR:
				case Fade.MaskTexture.SideD:
					yield return SingletonMonoBehaviour<Fade>.Instance.CoWhiteIn_R(masktex,GetTime(arg2[1]));
					break;
				default:
					yield return SingletonMonoBehaviour<Fade>.Instance.CoWhiteIn(masktex,GetTime(arg2[1]));
					break;
				}
				break;
			case Adv2Enum.Cmd.XFED:
				SoundUtil.StopAll(false);
				// XFED ignores the chosen mask.
				yield return SingletonMonoBehaviour<Fade>.Instance.CoBlackOut(GetTime(arg2[1]));
				fot=true;
				break;
			}
			if (fot){
				engine.uiWindow.NameWindow.Off();
				engine.uiWindow.FaceOff();
			}
		}

	}
	public override void Run(){
		base.Run();
	}
	/// <summary>
	/// Returns 0.5 seconds when the text is not a number, so "abc" gives 0.5 and "1.2" gives 1.2.
	/// </summary>
	private float GetTime(string szTime){
		float time;
		if(float.TryParse(szTime,out time)){
			return time;
		}else{
			return 0.5f;
		}

	}
}
}
