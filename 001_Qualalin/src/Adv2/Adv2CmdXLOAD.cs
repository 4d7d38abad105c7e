/*
 * Calls AdvSetting with argument[0], then argument[1] or an empty string when it is absent, then
 * the stored nextMode and true.
 */
using Qualalin.Game;
namespace Qualalin.Adv2{
public class Adv2CmdXLOAD:Adv2CmdBase{
	public override void Run(){
		QualalinGame.Instance.gbal.adv2.AdvSetting( msg.argument[0] , msg.argument.Count > 1 ? msg.argument[1] : "" , QualalinGame.Instance.gbal.adv2.scriptEnv.nextMode , true );
	}
}
}
