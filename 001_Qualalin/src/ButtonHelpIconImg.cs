/*
 * Shows a button-help icon chosen by the ButtonHelpSprts singleton from the names of two sprites:
 * iconSprts[0] names the controller icon and iconSprts[1] names the keyboard icon. The image is
 * set once in Awake and refreshed on any frame where Joycon.IsJoystickChange is set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Qualalin.Lib;

namespace Qualalin {

    public class ButtonHelpIconImg : MonoBehaviour
    {
        [SerializeField] private ButtonHelpSprts.Type sprtType;
        [SerializeField] private Image iconImg;
        [SerializeField] private List<Sprite> iconSprts;

        void Awake()
        {
            iconImg.sprite = SingletonMonoBehaviour<ButtonHelpSprts>.Instance.GetButtonHelpSprt(iconSprts[0].name, iconSprts[1].name);
        }

        // Update is called once per frame
        void Update()
        {
            if (Joycon.IsJoystickChange)
            {
                iconImg.sprite = SingletonMonoBehaviour<ButtonHelpSprts>.Instance.GetButtonHelpSprt(iconSprts[0].name, iconSprts[1].name);
            }
        }
    }
}
