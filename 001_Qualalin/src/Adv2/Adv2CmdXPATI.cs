/*
 * Per-layer commands that call lucy.SetPatiEx, SetPati or SetPaku with argument[1] for the layer
 * named in argument[0]. A name that does not parse does nothing. Only XPATIEX removes a
 * "Lucy.Type." text first, so it accepts both qualified and bare names.
 */
using Qualalin.Game;
namespace Qualalin.Adv2{
public class Adv2CmdXPATIEX:Adv2CmdBase{
	public override void Run(){
		Lucy.Type eLcyType;
		if(TryParseEnum<Game.Lucy.Type>(msg.argument[0].Replace("Lucy.Type.",""),out eLcyType)){
			QualalinGame.Instance.lucy.SetPatiEx(eLcyType,msg.argument[1]);
		}
	}
}
public class Adv2CmdXPATI:Adv2CmdBase{
	public override void Run(){
		Lucy.Type eLcyType;
		if(TryParseEnum<Game.Lucy.Type>(msg.argument[0],out eLcyType)){
			QualalinGame.Instance.lucy.SetPati(eLcyType,msg.argument[1]);
		}
	}
}
public class Adv2CmdXPAKU:Adv2CmdBase{
	public override void Run(){
		Lucy.Type eLcyType;
		if(TryParseEnum<Game.Lucy.Type>(msg.argument[0],out eLcyType)){
			QualalinGame.Instance.lucy.SetPaku(eLcyType,msg.argument[1]);
		}
	}
}
}
