/*
 * Serializable component holding the game's lookup tables. It is loaded as a prefab from the asset
 * bundle and attached under the game singleton. It holds lists of PatiPaku.Same and PatiPaku.Look
 * entries in four prefixed pairs, many lists of UsrDef.Enums values, and the system voice table.
 */
using UnityEngine;
using Enums = Qualalin.Game.UsrDef.Enums;

namespace Qualalin.Game
{ 
    [System.Serializable]
    public class QualalinGameData : MonoBehaviour
    {
        public System.Collections.Generic.List<PatiPaku.Same> fc_same;
        public System.Collections.Generic.List<PatiPaku.Look> fc_look;
        public System.Collections.Generic.List<PatiPaku.Same> bu_same;
        public System.Collections.Generic.List<PatiPaku.Look> bu_look;
        public System.Collections.Generic.List<PatiPaku.Same> sp_same;
        public System.Collections.Generic.List<PatiPaku.Look> sp_look;
        public System.Collections.Generic.List<PatiPaku.Same> tk_same;
        public System.Collections.Generic.List<PatiPaku.Look> tk_look;
        /// <summary>
        /// Each of these lists holds UsrDef.Enums entries, and the field name is the only thing
        /// that tells them apart in this class.
        /// </summary>
        public System.Collections.Generic.List<Enums> sp;
        public System.Collections.Generic.List<Enums> bu;
        public System.Collections.Generic.List<Enums> fc;
        public System.Collections.Generic.List<Enums> bg;        
        public System.Collections.Generic.List<Enums> eg;        
        public System.Collections.Generic.List<Enums> mg;        
        public System.Collections.Generic.List<Enums> id;
        public System.Collections.Generic.List<Enums> vid;
        public System.Collections.Generic.List<Enums> bgm;
        public System.Collections.Generic.List<Enums> ese;
        public System.Collections.Generic.List<Enums> nse;
        public System.Collections.Generic.List<Enums> sse;
        public System.Collections.Generic.List<Enums> bse;
        public System.Collections.Generic.List<Enums> mov;
        public System.Collections.Generic.List<Enums> def;
        public System.Collections.Generic.List<Enums> gf;
        public System.Collections.Generic.List<Enums> sf;
        public System.Collections.Generic.List<Enums> sc;
        public System.Collections.Generic.List<Enums> cc;
        /// <summary>
        /// SystemVoice searches this list by label to find the cpkid to play; an unmatched label
        /// plays nothing.
        /// </summary>
        public System.Collections.Generic.List<SystemVoice.VoiceInfo> svo;
    }
}
