/*
 * Set and clear commands for GF flags in gbal.gflag and SF flags in penv.sysflag. Each acts on
 * defindx only after EnumTryParse accepts argument[0] in that group, and an unknown name does
 * nothing.
 */
using Qualalin.Game;
namespace Qualalin.Adv2{
public class Adv2CmdFSG:Adv2CmdBase{
	public override void Run(){
		if( EnumTryParse( "GF" , msg.argument[0] ) ){
			QualalinGame.Instance.gbal.gflag.Set( defindx );
		}
	}
}
public class Adv2CmdFCG:Adv2CmdBase{
	public override void Run(){
		if( EnumTryParse( "GF" , msg.argument[0] ) ){
			QualalinGame.Instance.gbal.gflag.Clr( defindx );
		}
	}
}
public class Adv2CmdFSS:Adv2CmdBase{
	public override void Run(){
		if( EnumTryParse( "SF" , msg.argument[0] ) ){
			QualalinGame.Instance.penv.sysflag.Set( defindx );
			// Steam 実績達成
			Game.SteamManagerQualalin.Instance.SetAchievement(msg.argument[0]);
		}
	}
}
public class Adv2CmdFCS:Adv2CmdBase{
	public override void Run(){
		if( EnumTryParse( "SF" , msg.argument[0] ) ){
			QualalinGame.Instance.penv.sysflag.Clr( defindx );
		}
	}
}
}
