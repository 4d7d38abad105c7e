/*
 * Sets the back text to the bgText word for argument[0]. It does nothing while languages or its
 * bgText is null.
 */
using Qualalin.Game;
namespace Qualalin.Adv2{
public class Adv2CmdXBGTEXT:Adv2CmdBase{
	public override void Run(){
		if(QualalinGame.Instance.languages!=null && QualalinGame.Instance.languages.bgText!=null ){
			QualalinGame.Instance.lucy.SetBackText( QualalinGame.Instance.languages.bgText.GetWord( msg.argument[0] ) );
		}
	}
}
}
