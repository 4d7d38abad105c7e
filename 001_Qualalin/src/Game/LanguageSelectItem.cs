/*
 * Shows one entry of the language list in its chosen or unchosen look: index 0 of both serialized
 * lists holds the chosen sprite and text color, and index 1 holds the unchosen ones.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Qualalin.Game
{
    public class LanguageSelectItem : MonoBehaviour
    {
        [SerializeField] private Image frame;
        [SerializeField] private Text  text;

        [SerializeField] List<Sprite> onoff;
        [SerializeField] List<Color>  onoffColor;

        public void Set(bool isOn)
        {
            if (isOn)
            {
                frame.sprite = onoff[0];
                text.color   = onoffColor[0];
            }
            else
            {
                frame.sprite = onoff[1];
                text.color   = onoffColor[1];
            }
        }
    }
}
