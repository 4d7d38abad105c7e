/*
 * A single debug-menu button bound to one Process.Mode. When clicked, it records that mode as the
 * game's last mode, then runs the callback supplied by Set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Qualalin.Game
{
	public class DebugMenuBase : MonoBehaviour
	{
		[SerializeField]
		Button button;
		[SerializeField]
		Text text;
		/// <summary>
		/// Highlighting changes only the alpha: opaque black when selected, fully transparent
		/// otherwise.
		/// </summary>
		readonly Color selectColor = new Color(0, 0, 0, 1f);
		readonly Color normalColor = new Color(0, 0, 0, 0f);
		[SerializeField]
		Image image;
		[SerializeField]
		Process.Mode	mode;
		private System.Action clickCallback = null;

		public void Set( Process.Mode eMode,bool bSelect ,System.Action callback)
		{
			clickCallback = callback;
			gameObject.SetActive( true );
			mode = eMode;
			// The label is the enum member's name.
			text.text = eMode.ToString();
			Select( bSelect );
		}

		public void Select( bool bSelect )
		{
			image.color = bSelect ? selectColor : normalColor;
		}

		public void OnClickedMenu()
		{
			QualalinGame.Instance.rdev.lastMode = mode;

			if( clickCallback != null )
			{
				clickCallback.Invoke();
			}
		}
	}
}
