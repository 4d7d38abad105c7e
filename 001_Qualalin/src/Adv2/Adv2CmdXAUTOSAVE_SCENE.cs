/*
 * Records the current message index and function in scriptInf, then waits on an autosave in SCENE
 * mode.
 */
using System.Collections;
using Qualalin.Game;
namespace Qualalin.Adv2{
public class Adv2CmdXAUTOSAVE_SCENE:Adv2CmdBase{
	public Adv2CmdXAUTOSAVE_SCENE():base(true,RunType.Enumerator,RunType.Void){
	}
	public override IEnumerator CoRun(){
		QualalinGame.Instance.gbal.adv2.scriptInf.Set(msg.msgidx,msg.function,"");
		// オートセーブ
		yield return engine.Command.CoAutoSave(Options.OP_AUTO_SAVE_MODE.SCENE);
	}
}
}
