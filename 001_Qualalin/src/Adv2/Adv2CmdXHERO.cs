/*
 * Stores argument[0] as the heroine when it is a known ID name.
 */
using Qualalin.Game;
namespace Qualalin.Adv2{
public class Adv2CmdXHERO:Adv2CmdBase{
	public override void Run(){
		if(EnumTryParse("ID",msg.argument[0])){
			QualalinGame.Instance.gbal.note.heroine = msg.argument[0];
		}
	}
}
}
