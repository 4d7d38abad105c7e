/*
 * Emote commands for lucy: XEMOTESET calls EmoteSet for a layer and XEMOTERUN calls EmoteRun, and
 * both are ignored while IsSkipping holds. XEMOTEWAIT yields once per frame until EmoteFinish
 * returns true.
 */
using System;
using Qualalin.Game;

namespace Qualalin.Adv2{
public class Adv2CmdXEMOTESET:Adv2CmdBase{
	public override void Run(){
		if( IsSkipping() ){
			return;
		}
		Game.Lucy.Type eFaceType = Game.Lucy.Type.NON;
		bool bSet=false;
		// The layer comes from the first two characters of argument[0], which must be at least two
		// long. "ID" looks the layer up by cid and stops if none is found, "SP" parses the whole
		// text as a Lucy.Type, and "BU" means BUST. Any other prefix sets nothing.
		switch(msg.argument[0].Substring(0,2)){
		case "ID":
			if( QualalinGame.Instance.lucy.GetLucyTypeByCid( msg.argument[0] , out eFaceType , true ) ){
				bSet=true;
			}else{
				return;
			}
			break;
		case "SP":
			eFaceType=ParseEnum<Game.Lucy.Type>(msg.argument[0]);
				bSet=true;
			break;
		case "BU":
			eFaceType=Game.Lucy.Type.BUST;
			bSet=true;
			break;
		}
		if(bSet){
			QualalinGame.Instance.lucy.EmoteSet( eFaceType,msg.argument[1] );
		}
	}
}

public class Adv2CmdXEMOTERUN:Adv2CmdBase{
	public override void Run(){
		if( IsSkipping() ){
			return;
		}
		QualalinGame.Instance.lucy.EmoteRun();
	}
}
	
public class Adv2CmdXEMOTEWAIT:Adv2CmdBase{
	public Adv2CmdXEMOTEWAIT():base(true,RunType.Void,RunType.Void){}
	public override void Run(){}
	public override System.Collections.IEnumerator CoRun(){
		while(!QualalinGame.Instance.lucy.EmoteFinish()){
			yield return null;
		}

	}
}
}
