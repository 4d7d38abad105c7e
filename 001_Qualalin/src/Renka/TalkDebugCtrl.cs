using UnityEngine;
using Qualalin.Game;
using static Qualalin.Game.PrjAssign;

namespace Qualalin.Renka
{
    // Debug Menu Control
    public class TalkDebugCtrl : MonoBehaviour {

        /* ------- publicメンバ変数 ------- */
        public GameObject talkDbgObj;

    }
}
