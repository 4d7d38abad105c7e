/*
 * Unity component that only holds camera play settings and defines no behaviour of its own.
 */
using UnityEngine;

namespace Qualalin.Game
{
    public class CameraPlayBase : MonoBehaviour
    {
        public string myname;
        public string msgarg;
        public uint identifier;
        [HideInInspector]
        public bool CamTurnOff = false;
        [HideInInspector]
        public float Duration = 1.0f;
        /// <summary>
        /// Timer is protected, so only derived classes can use it; it starts equal to Duration's
        /// default of one.
        /// </summary>
        [HideInInspector]
        protected float Timer = 1.0f;
    }
}
