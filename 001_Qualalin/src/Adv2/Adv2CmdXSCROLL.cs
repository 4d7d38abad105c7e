/*
 * Scroll commands for the BACK layer: XSOB starts a scroll with argument[0] and a time, and XSOE
 * yields each frame until ScrollIsEnd is true. XLSB starts a loop scroll with a speed and XLSE
 * ends it.
 */
using System.Collections;

using UnityEngine;
using Qualalin.Game;

namespace Qualalin.Adv2{
public class Adv2CmdXSOB:Adv2CmdBase{
	public override void Run(){
		float time;
		if( !float.TryParse( msg.argument[1] , out time ) ){
			time=1.0f;
		}
		// While messages are skipped the time is halved, so 2.0 becomes 1.0 and a missing time
		// becomes 0.5.
		if(IsMsgSkipping()){
			time*=0.5f;
		}
		QualalinGame.Instance.lucy.SetScroll( Game.Lucy.Type.BACK , msg.argument[0] , time );
	}
}
public class Adv2CmdXSOE:Adv2CmdBase{
	public Adv2CmdXSOE():base(true,RunType.Enumerator,RunType.Void){}
	public override IEnumerator CoRun(){
		while(!QualalinGame.Instance.lucy.ScrollIsEnd(Game.Lucy.Type.BACK)){
			yield return null;
		}
	}
}
public class Adv2CmdXLSB:Adv2CmdBase{
	public override void Run(){
		float time;
		// 第2引数に速度指定があれば...
		if( !float.TryParse( msg.argument[1] , out time ) ){
			// なかった場合はデフォルト値にしておく..
			time=16.0f;
		}
		QualalinGame.Instance.lucy.LoopScrollStart( msg.argument[0] , time );
	}
}
public class Adv2CmdXLSE:Adv2CmdBase{
	public override void Run(){
		QualalinGame.Instance.lucy.LoopScrollEnd();
	}
}
}
