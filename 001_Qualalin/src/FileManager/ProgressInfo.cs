using UnityEngine;
using UnityEngine.UI;

namespace Qualalin.FileManager
{
	public class ProgressInfo : MonoBehaviour
	{
		[SerializeField]
		private GameObject  thisGameObject;
		[SerializeField]
		private Text		fileNameText;
		[SerializeField]
		private Image		progressBarImg;
		[SerializeField]
		private Text		progressText;

		private void OnEnable()
		{
			// Each time the panel is enabled it resets to an empty name and 0%.
			Init();
		}

		/// <summary>
		/// 表示を設定する
		/// </summary>
		/// <param name="szText"></param>
		/// <param name="fPer"></param>
		public void Info(string szText, float fPer)
		{
			SetText(szText);
			SetPer(fPer);
		}

		/// <summary>
		/// 初期化する
		/// </summary>
		/// <param name="szText"></param>
		public void Init(string szText = "")
		{
			Info(szText, 0f);
		}
		
		/// <summary>
		/// 終了表示にする
		/// </summary>
		/// <param name="szText"></param>
		public void Finish(string szText = "")
		{
			Info(szText, 1f);
		}
		
		/// <summary>
		/// バーの設定をする
		/// </summary>
		/// <param name="fPer"></param>
		public void SetPer(float fPer)
		{
			// fillAmount is clamped by Unity to 0..1, and the percentage text is derived from that
			// clamped value. For example, 0.5 shows "50.00%".
			progressBarImg.fillAmount =  fPer;
			progressText.text = (progressBarImg.fillAmount * 100.0f).ToString("F2") + "%";
		}
		
		/// <summary>
		/// テキストの設定をする
		/// </summary>
		/// <param name="szText"></param>
		public void SetText(string szText = "")
		{
			fileNameText.text = szText;
		}
	}
}
