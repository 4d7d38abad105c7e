/*
 * Serialized container of per-script label arrays and per-route selection arrays. The constructors
 * start strings empty and arrays at zero length, so a newly created entry has no null members.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Qualalin.iLog
{
    public class AutoBranchData : MonoBehaviour
    {
        [System.Serializable]
        public class AutoBranchScrpt
        {
            public string scrpt;
            public string[] label;
            public AutoBranchScrpt()
            {
                scrpt = "";
                label = new string[0];
            }
        }

        [System.Serializable]
        public class AutoBranchRoute
        {
            public string[] selection;
            public AutoBranchRoute()
            {
                selection = new string[0];
            }
        }

        public List<AutoBranchScrpt> scrpt;
        public List<AutoBranchRoute> route;
    }
}
