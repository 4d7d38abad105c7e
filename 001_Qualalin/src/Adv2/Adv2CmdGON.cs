/*
 * Unconditional jump: calls NextLabel with argument[0].
 */
namespace Qualalin.Adv2{
public class Adv2CmdGON:Adv2CmdBase{
	public override void Run(){
		engine.Command.NextLabel( msg.argument[0] );
	}
}
}
