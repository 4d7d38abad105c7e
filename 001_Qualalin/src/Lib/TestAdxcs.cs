/*
 * Declares a MonoBehaviour holding play and stop GameObjects and a log Text, with no behaviour of
 * its own.
 */
using UnityEngine;
using static Qualalin.Lib.Adxcs;

namespace Qualalin.Lib {
    public class TestAdxcs : MonoBehaviour {
        public GameObject playObj;
        public GameObject stopObj;
        public UnityEngine.UI.Text logText;

    }
}
