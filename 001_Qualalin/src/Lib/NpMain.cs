/*
 * Holds a Unity component that creates an NpTrophy in Awake, then in Start runs toolkit setup and
 * sets started, so other code can check started before relying on that setup.
 */
using UnityEngine;

namespace Qualalin.Lib
{
    public class NpMain : MonoBehaviour
    {
        public NpTrophy trophy { get; private set; }

        public bool started { get; private set; }

        private void Awake()
        {
            trophy = new NpTrophy();
            started = false;
        }

        private void Start()
        {
            InitialiseNpToolkit();
            started = true;
        }

        private void InitialiseNpToolkit()
        {
            // ここにPS4の初期化コードが入る
            return;
        }

        private void Update()
        {
            return;
        }
    }
}
