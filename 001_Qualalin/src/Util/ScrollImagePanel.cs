/*
 * Shows one sprite and an optional caption; either UI reference may be left unset and is then
 * skipped.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Qualalin.Util
{
    public class ScrollImagePanel : MonoBehaviour
    {
        [SerializeField]
        private Image image;
        [SerializeField]
        private GameObject textPanelObj;
        [SerializeField]
        private Text text;

        public void SetData(Sprite sprite, string szText)
        {
            if (image != null)
            {
                image.sprite = sprite;
            }

            if (text != null)
            {
                // A null or empty caption hides the caption panel and clears the text; the panel
                // is only touched when text is assigned.
                if (string.IsNullOrEmpty(szText))
                {
                    textPanelObj.SetActive(false);
                    text.text = "";
                }
                else
                {
                    textPanelObj.SetActive(true);
                    text.text = szText;
                }
            }
        }
    }
}
