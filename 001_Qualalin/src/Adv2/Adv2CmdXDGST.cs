/*
 * Opens or closes the digest UI. Dgst.FIN opens it over FADE_TIME (1 second) and Dgst.FOT closes
 * it over the same time. Dgst.NON or any other value closes it with time 0.
 */
using System.Collections;
namespace Qualalin.Adv2{
public class Adv2CmdXDGST:Adv2CmdBase{
	const float FADE_TIME=1.0f;
	public Adv2CmdXDGST():base(true,RunType.Enumerator,RunType.Void){
	}
	public override IEnumerator CoRun(){
		switch(msg.argument[0]){
		case "Dgst.FIN":
			yield return engine.Mgr.uiDigest.CoOpen(FADE_TIME);
			break;
		case "Dgst.FOT":
			yield return engine.Mgr.uiDigest.CoClose(FADE_TIME);
			break;
		case "Dgst.NON":
			yield return engine.Mgr.uiDigest.CoClose(0f);
			break;
		default:
			yield return engine.Mgr.uiDigest.CoClose(0f);
			break;
		}
	}
}}
