/*
 * Test component: each click disables the child button and shows a yes/no dialog for the current
 * message. Whichever callback fires re-enables touch and the button, and the click then advances
 * to the next message.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;
using UnityEngine.UI;
using Qualalin.Util;

namespace Qualalin.Game
{ 
	public class TestDialog : MonoBehaviour
	{
		PrjDialog.Msg dialogMsg;

		public void OnClickedButton1()
		{
			var btn = this.gameObject.GetComponentInChildren<Button>();
			btn.interactable = false;
			Debug.Log("OnClickedButton1");
			StartCoroutine(CmnDialog.CoShown(dialogMsg, CmnDialog.ButtonType.YesNo, () =>
			{
				Debug.Log("OnClickedButton1 at callback0.");
				SingletonMonoBehaviour<TouchRejecter>.Instance.Touch(true);
				btn.interactable = true;
			}, () =>
			{
				Debug.Log("OnClickedButton1 at callback1.");
				SingletonMonoBehaviour<TouchRejecter>.Instance.Touch(true);
				btn.interactable = true;
			}, () =>
			{
				Debug.Log("OnClickedButton1 at cancelCallback.");
				SingletonMonoBehaviour<TouchRejecter>.Instance.Touch(true);
				btn.interactable = true;
			}));

			// Wraps when the incremented value reaches the count of enum names; with five names,
			// value 5 returns to Null.
			if (++dialogMsg >= (PrjDialog.Msg)System.Enum.GetNames(typeof(PrjDialog.Msg)).Length)
			{
				dialogMsg = PrjDialog.Msg.Null;
			}
		}
	}
}
