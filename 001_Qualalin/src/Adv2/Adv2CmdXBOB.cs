/*
 * Tint commands built on lucy.SetRgbColor. XBOB and XBOE tint or clear every layer from BACK
 * through CAM, and XBOBL and XBOEL act on the single layer named in argument[0]. Each CoRun passes
 * the value that WhileTime supplies over 0.25 seconds. Each Run applies a fixed value in one step.
 */
using System;
using System.Collections;
using Qualalin.Game;
using Qualalin.Util;

namespace Qualalin.Adv2{
public class Adv2CmdXBOB:Adv2CmdBase{
	public Adv2CmdXBOB():base(true,RunType.Enumerator,RunType.Void){
	}
	/// <summary>
	/// Switches to RunType.Void when base.Pre chose Enumerator while Fade reports a fade in
	/// progress. The Void path is then taken instead of the animated one.
	/// </summary>
	public override RunType Pre(Adv.AdvScript.Data.Message cMsg){
		RunType rt=base.Pre(cMsg);
		if(rt==RunType.Enumerator && SingletonMonoBehaviour<Fade>.Instance.IsFading){
			rt=RunType.Void;
		}
		return rt;
	}
	public override IEnumerator CoRun(){
		// The colour name is the second dot-separated part of argument[0], so "A.B" gives "B".
		// argument[0] must contain a dot.
		string colortype = msg.argument[0].Split(new char[]{'.'})[1];
		// Each call of the delegate forwards its f unchanged to SetRgbColor. The loop covers every
		// Lucy.Type value from BACK to CAM inclusive, so it depends on the enum's order.
		yield return Adv2CommandBase.WhileTime(0.25f,delegate(float f){
			for ( Lucy.Type lcytype = Lucy.Type.BACK ; lcytype <= Lucy.Type.CAM ; lcytype++ ){
				SingletonMonoBehaviour<Game.QualalinGame>.Instance.lucy.SetRgbColor(lcytype,true,colortype,f);
			}
		});
	}
	public override void Run(){
		string col = msg.argument[0].Split(new char[]{'.'})[1];
		// The non-animated path sets the same colour in one step with the value 1.0.
		for ( Lucy.Type lcytype = Lucy.Type.BACK ; lcytype <= Lucy.Type.CAM ; lcytype++ ){
			SingletonMonoBehaviour<Game.QualalinGame>.Instance.lucy.SetRgbColor(lcytype,true,col,1.0f);
		}
		base.Run();
	}
}
public class Adv2CmdXBOE:Adv2CmdBase{
	public Adv2CmdXBOE():base(true,RunType.Enumerator,RunType.Void){
	}
	public override RunType Pre(Adv.AdvScript.Data.Message cMsg){
		RunType rt=base.Pre(cMsg);
		if(rt==RunType.Enumerator && SingletonMonoBehaviour<Fade>.Instance.IsFading){
			rt=RunType.Void;
		}
		return rt;
	}
	public override IEnumerator CoRun(){
		yield return Adv2CommandBase.WhileTime(0.25f,delegate(float f){
			for ( Lucy.Type lcytype = Lucy.Type.BACK ; lcytype <= Lucy.Type.CAM ; lcytype++ ){
				SingletonMonoBehaviour<Game.QualalinGame>.Instance.lucy.SetRgbColor(lcytype,true,"None",f);
			}
		});
	}
	public override void Run(){
		// The non-animated clear passes "None" with 0f, where XBOB passes 1.0.
		for ( Lucy.Type lcytype = Lucy.Type.BACK ; lcytype <= Lucy.Type.CAM ; lcytype++ ){
			SingletonMonoBehaviour<Game.QualalinGame>.Instance.lucy.SetRgbColor(lcytype,true,"None",0f);
		}
		base.Run();
	}
}
public class Adv2CmdXBOBL:Adv2CmdBase{
	public Adv2CmdXBOBL():base(true,RunType.Void,RunType.Void){
	}
	public override IEnumerator CoRun(){
		Game.Lucy.Type lcytype;
		// argument[0] must parse as a Lucy.Type name, or nothing is tinted. argument[1] is passed
		// as the colour name unchanged.
		if( TryParseEnum<Game.Lucy.Type>( msg.argument[0] , out lcytype ) ){
			yield return Adv2CommandBase.WhileTime(0.25f,delegate(float f){
				SingletonMonoBehaviour<Game.QualalinGame>.Instance.lucy.SetRgbColor(lcytype,true,msg.argument[1],f);
			});
		}
	}
	public override void Run(){
		Game.Lucy.Type lcytype;
		if( TryParseEnum<Game.Lucy.Type>( msg.argument[0] , out lcytype ) ){
			SingletonMonoBehaviour<Game.QualalinGame>.Instance.lucy.SetRgbColor(lcytype,true,msg.argument[1],1.0f);
		}
		base.Run();
	}
}
public class Adv2CmdXBOEL:Adv2CmdBase{
	public Adv2CmdXBOEL():base(true,RunType.Void,RunType.Void){
	}
	public override IEnumerator CoRun(){
		Game.Lucy.Type lcytype;
		if( TryParseEnum<Game.Lucy.Type>( msg.argument[0] , out lcytype ) ){
			yield return Adv2CommandBase.WhileTime(0.25f,delegate(float f){
				// The animated path always targets "AdvBright.NON", whatever argument[1] holds.
				SingletonMonoBehaviour<Game.QualalinGame>.Instance.lucy.SetRgbColor(lcytype,true,"AdvBright.NON",f);
			});
		}
	}
	public override void Run(){
		Game.Lucy.Type lcytype;
		if( TryParseEnum<Game.Lucy.Type>( msg.argument[0] , out lcytype ) ){
			SingletonMonoBehaviour<Game.QualalinGame>.Instance.lucy.SetRgbColor(lcytype,true,msg.argument[1],0.0f);
		}
		base.Run();
	}
}
}
