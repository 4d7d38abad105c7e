/*
 * Holds serialized references for a debug menu: lists of toggles and input fields, a button parent
 * object, a button object and that button's text; the class has no methods acting on them.
 */
using Qualalin;
using Qualalin.Game;
using Qualalin.Util;
using UnityEngine.Assertions;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine;
using static Qualalin.Game.PrjAssign;

namespace Qualalin.Renka
{
    // Debug Menu
    public class TalkDebug : MonoBehaviour {

        [SerializeField]
        private List<Toggle> themaToggles;

        [SerializeField]
        private List<InputField> trustValues;

        [SerializeField]
        private List<Toggle> renka1Toggles;
        
        [SerializeField]
        private GameObject buttonParentObj;

        [SerializeField]
        private GameObject chaprunButtonObj;

        [SerializeField]
        private Text chaprunButtonText;

    }
}
