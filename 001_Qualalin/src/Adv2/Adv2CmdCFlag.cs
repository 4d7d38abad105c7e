/*
 * Conditional jump commands that test one flag from the "GF" or "SF" group through
 * Adv2MgrBase.GetFlag. GSG and GSS call NextLabel with argument[1] when flag argument[0] is set,
 * and GNG and GNS do so when it is not set. PGF and PSF call NextLabel with argument[0] only when
 * every flag after it is set.
 */
namespace Qualalin.Adv2{
public class Adv2CmdGSG:Adv2CmdBase{
	public override void Run(){
		// GFスタックの汎用分岐
		if( Adv2MgrBase.GetFlag( "GF" , msg.argument[0] ) ){
			engine.Command.NextLabel( msg.argument[1] );
		}
	}
}
public class Adv2CmdGNG:Adv2CmdBase{
	public override void Run(){
		// GFスタックの汎用分岐
		if( !Adv2MgrBase.GetFlag( "GF" , msg.argument[0] ) ){
			engine.Command.NextLabel( msg.argument[1] );
		}
	}
}
public class Adv2CmdGSS:Adv2CmdBase{
	public override void Run(){
		// SFスタックの汎用分岐
		if( Adv2MgrBase.GetFlag( "SF" , msg.argument[0] ) ){
			engine.Command.NextLabel( msg.argument[1] );
		}
	}
}
public class Adv2CmdGNS:Adv2CmdBase{
	public override void Run(){
		// SFスタックの汎用分岐
		if( !Adv2MgrBase.GetFlag( "SF" , msg.argument[0] ) ){
			engine.Command.NextLabel( msg.argument[1] );
		}
	}
}
public class Adv2CmdPGF:Adv2CmdBase{
	public override void Run(){
		// GFスタックの全件参照ジャンプ
		int argc=msg.argument.Count;
		// Flags start at index 1, and the first unset flag returns without jumping. With a single
		// argument the loop is empty, so the jump always happens.
		for(int i=1;i<argc;i++){
			if(!Adv2MgrBase.GetFlag("GF",msg.argument[i])){
				return;
			}
		}
		engine.Command.NextLabel(msg.argument[0]);
	}
}
public class Adv2CmdPSF:Adv2CmdBase{
	public override void Run(){
		// SFスタックの全件参照ジャンプ
		int argc=msg.argument.Count;
		for(int i=1;i<argc;i++){
			if(!Adv2MgrBase.GetFlag("SF",msg.argument[i])){
				return;
			}
		}
		engine.Command.NextLabel(msg.argument[0]);
	}
}
}
