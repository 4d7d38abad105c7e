/*
 * XSPD_STT sets MsgSkipMode to FORCE, turns message skip on and stores the real time since startup
 * in speedTime. XSPD_END only turns message skip off and leaves MsgSkipMode as it is.
 */
using UnityEngine;
using Qualalin.Game;

namespace Qualalin.Adv2{
public class Adv2CmdXSPD_STT:Adv2CmdBase{
	public override void Run(){
		QualalinGame.Instance.penv.options.MsgSkipMode=Game.Options.OP_SKIP_MODE.FORCE;
		engine.Input.SetMsgSkip(true);
		engine.Command.speedTime = Time.realtimeSinceStartup;
		base.Run();
	}
}
public class Adv2CmdXSPD_END:Adv2CmdBase{
	public override void Run(){
		engine.Input.SetMsgSkip(false);
		base.Run();
	}
}
}
