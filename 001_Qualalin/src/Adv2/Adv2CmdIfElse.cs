/*
 * If, elseif, else and endif commands keyed by the integer block id in argument[0]. SetXifStat
 * keeps a per-id status: 1 once a branch of the block has been taken, 0 otherwise. When a branch
 * must not run, XifNestNext is called with the command name and the id.
 */
namespace Qualalin.Adv2{
public class Adv2CmdXIF:Adv2CmdBase{
	public override void Run(){
		SubRun();
	}
	/// <summary>
	/// Returns false when it called XifNestNext and true otherwise. It also returns true when
	/// argument[0] is not an integer, and in that case nothing is evaluated.
	/// </summary>
	public bool SubRun(){
		int ifcnt;
		if( int.TryParse( msg.argument[0] , out ifcnt ) ){
			// Formula gets the whole argument array with start index 1 and -1. A true result marks
			// the block as taken.
			if( engine.Command.Formula( msg.argument.ToArray() , 1 , -1 ) ){
				engine.Command.SetXifStat( ifcnt , 1 );
			}else{
				engine.Command.SetXifStat( ifcnt , 0 );
				engine.Command.XifNestNext("XIF",msg.argument[0]);
				return false;
			}
		}
		return true;
	}
}
public class Adv2CmdXELSEIF:Adv2CmdBase{
	public override void Run(){
		SubRun();
	}
	public bool SubRun(){
		int ifcnt;
		if( int.TryParse( msg.argument[0] , out ifcnt ) ){
			// Once an earlier branch with the same id has set status 1, this branch is passed over
			// without its condition being evaluated.
			if( engine.Command.GetXifStat( ifcnt ) == 1 ){
				engine.Command.XifNestNext("XELSEIF",msg.argument[0]);
				return false;
			}
			if( engine.Command.Formula( msg.argument.ToArray() , 1 , -1 ) ){
				engine.Command.SetXifStat( ifcnt , 1 );
			}else{
				engine.Command.SetXifStat( ifcnt , 0 );
				engine.Command.XifNestNext("XELSEIF",msg.argument[0]);
				return false;
			}
		}
		return true;
	}
}
public class Adv2CmdXELSE:Adv2CmdBase{
	public override void Run(){
		SubRun();
	}
	public bool SubRun(){
		int ifcnt;
		if( int.TryParse( msg.argument[0] , out ifcnt ) ){
			// The else body runs only when no earlier branch of this id has set status 1.
			if( engine.Command.GetXifStat( ifcnt ) == 1 ){
				engine.Command.XifNestNext("XELSE",msg.argument[0]);
				return false;
			}
		}
		return true;
	}
}
public class Adv2CmdXENDIF:Adv2CmdBase{
	public override void Run(){
		SubRun();
	}
	public bool SubRun(){
		int ifcnt;
		if( int.TryParse( msg.argument[0] , out ifcnt ) ){
			// Clears the status so that no 1 is left over for this id.
			engine.Command.SetXifStat( ifcnt , 0 );
		}
		return true;
	}
}
}
