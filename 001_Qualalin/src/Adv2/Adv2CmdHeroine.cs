/*
 * Heroine branches: for a known "ID" name in argument[0], GSH jumps to argument[1] when
 * gbal.note.heroine equals that name, and GNH jumps when it differs.
 */
using Qualalin.Game;
namespace Qualalin.Adv2{
public class Adv2CmdGSH:Adv2CmdBase{
	public override void Run(){
		if(EnumTryParse("ID",msg.argument[0])){
			if(QualalinGame.Instance.gbal.note.heroine == msg.argument[0]){
				engine.Command.NextLabel( msg.argument[1] );
			}
		}
	}
}
public class Adv2CmdGNH:Adv2CmdBase{
	public override void Run(){
		if(EnumTryParse("ID",msg.argument[0])){
			if(QualalinGame.Instance.gbal.note.heroine!=msg.argument[0]){
				engine.Command.NextLabel( msg.argument[1] );
			}
		}
	}
}
}
