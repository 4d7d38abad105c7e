/*
 * Singleton that tracks whether touch input is allowed, showing panel images while it is not and
 * setting Joycon.enabled to match. TouchWWW also toggles a second panel and then calls Touch. On
 * Awake, both panels are made fully transparent and input is allowed.
 */
using UnityEngine.UI;
using Qualalin.Util;
using UnityEngine;

namespace Qualalin.Util
{
	public class TouchRejecter : SingletonMonoBehaviour<TouchRejecter>
	{
		[SerializeField]
		Image transPanel;

		[SerializeField]
		Image transPanelWWW;

		private bool isTouch;
		public bool IsTouch
		{
			get { return isTouch; }
		}


		public Image TransPanel
		{
			get
			{
				// When no panel is assigned, the first child Image found is cached and used.
				return transPanel ??
					(transPanel = GetComponentInChildren<Image>());
			}
		}

		public Image TransPanelWWW
		{
			get
			{
				return transPanelWWW ??
					(transPanelWWW = GetComponentInChildren<Image>());
			}
		}

		protected override void InitAwake()
		{
			TouchRejecter.Instance.Touch(true);
			TouchRejecter.Instance.TransPanel.color = new Color(1f, 1f, 1f, 0f);

			TouchRejecter.Instance.TouchWWW(true);
			TouchRejecter.Instance.TransPanelWWW.color = new Color(1f, 1f, 1f, 0f);
		}

		public void Touch(bool bTouch)
		{
			TouchRejecter.Instance.TransPanel.gameObject.SetActive(!bTouch);
			this.isTouch = bTouch;

			Qualalin.Lib.Joycon.enabled = IsTouch;
		}

		public void TouchWWW(bool bTouch)
		{
			TouchRejecter.Instance.TransPanelWWW.gameObject.SetActive(!bTouch);
			TouchRejecter.Instance.Touch(bTouch);
		}
	}
}
