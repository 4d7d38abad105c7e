/*
 * Effect begin and end commands. XEOB stores the whole message through scriptCmd.SetEffect, and
 * XEOE removes the XEOB entry keyed by argument[0]. As coroutines, both record the change first
 * and then wait on engine.Effect, passing all arguments and the message-skip state.
 */
using System.Collections;
using Qualalin.Game;
namespace Qualalin.Adv2{
public class Adv2CmdXEOB:Adv2CmdBase{
	public Adv2CmdXEOB():base(true,RunType.Enumerator,RunType.Void){
	}
	public override IEnumerator CoRun(){
		Run();
		yield return engine.Effect.CoBegin( msg.argument.ToArray() , IsMsgSkipping() );
	}
	public override void Run(){
		QualalinGame.Instance.gbal.adv2.scriptCmd.SetEffect( msg );
		base.Run();
	}
}
public class Adv2CmdXEOE:Adv2CmdBase{
	public Adv2CmdXEOE():base(true,RunType.Enumerator,RunType.Void){
	}
	public override IEnumerator CoRun(){
		Run();
		yield return engine.Effect.CoRelease( msg.argument.ToArray() , IsMsgSkipping() );
	}
	public override void Run(){
		QualalinGame.Instance.gbal.adv2.scriptCmd.RemoveEffect("XEOB" , msg.argument[0] );
		base.Run();
	}

}
}
