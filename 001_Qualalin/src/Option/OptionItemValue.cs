/*
 * Draws one value marker of an option row from two flags: whether the row is selected and whether
 * this value is on. Each image in onoffImg takes a pair of sprites, off at i * 2 and on at i * 2 +
 * 1. The sprites come from the active list for a selected row and from the notact list otherwise.
 * With two images each list needs four sprites, and the second image when on uses index 3. An
 * optional text child and cursor object follow the same flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using NaughtyAttributes;

namespace Qualalin.Option
{
    public class OptionItemValue : MonoBehaviour
    {

        [SerializeField] private int index;

        [SerializeField] private int value;
        public int Value
        {
            get { return value; }
        }

        [SerializeField] private bool isOn;

        [SerializeField] private List<Image> onoffImg;

        [SerializeField] private List<Sprite> activeOnOffSprt = null;

        [SerializeField] private List<Sprite> notactOnOffSprt = null;

        [SerializeField] private OptionItemValueText valueText;
        [SerializeField] private GameObject cursorObj;
        [SerializeField] private bool onoffByColor = false;
        [SerializeField, ShowIf("onoffByColor")] private List<Color> onoffColor;

        /// <summary>
        /// When bOpen is false, the text shows its placeholder instead of its label.
        /// </summary>
        public void SetData(int iIndex, bool bItemSelect, bool bOn, bool bOpen = true)
        {
            index = iIndex;
            if (valueText != null)
            {
                valueText.SetData(bOpen);
            }
            SetActive(bItemSelect, bOn);
        }

        /// <summary>
        /// Stores the on-state so the one-argument overload can later redraw the selection look
        /// without changing it.
        /// </summary>
        public void SetActive(bool bItemSelect, bool bOn)
        {
            isOn = bOn;
            if (valueText != null)
            {
                valueText.SetActive(bItemSelect, bOn);
            }
            if (onoffImg != null)
            {
                if (onoffByColor)
                {
                    // Colour switching touches only the first image, using onoffColor 0 for off
                    // and 1 for on.
                    onoffImg[0].color = (isOn) ? onoffColor[1] : onoffColor[0];
                }
                for (int Loop = onoffImg.Count, i = 0; i < Loop; i++)
                {
                    if (bItemSelect == true)
                    {
                        onoffImg[i].sprite = (isOn != false) ? activeOnOffSprt[i * 2 + 1] : activeOnOffSprt[i * 2];
                    }
                    else
                    {
                        onoffImg[i].sprite = (isOn != false) ? notactOnOffSprt[i * 2 + 1] : notactOnOffSprt[i * 2];
                    }
                }
                // The cursor marks the on value and is updated only when onoffImg is assigned.
                CursorSetActive(bOn);
            }
        }
        /// <summary>
        /// Redraws for a change in row selection only, reusing the last stored on-state.
        /// </summary>
        public void SetActive(bool bItemSelect)
        {
            bool on = isOn;
            if (valueText != null)
            {
                valueText.SetActive(bItemSelect, on);
            }
            if (onoffImg != null)
            {
                if (onoffByColor)
                {
                    onoffImg[0].color = (on) ? onoffColor[1] : onoffColor[0];
                }
                for (int Loop = onoffImg.Count, i = 0; i < Loop; i++)
                {
                    if (bItemSelect == true)
                    {
                        onoffImg[i].sprite = (on != false) ? activeOnOffSprt[i * 2 + 1] : activeOnOffSprt[i * 2];
                    }
                    else
                    {
                        onoffImg[i].sprite = (on != false) ? notactOnOffSprt[i * 2 + 1] : notactOnOffSprt[i * 2];
                    }
                }

                CursorSetActive(on);
            }
        }

        protected virtual void CursorSetActive(bool bActive)
        {
            if (cursorObj != null)
            {
                cursorObj.SetActive(bActive);
            }
        }
    }
}
