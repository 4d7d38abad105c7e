/*
 * Holds the page panel objects that ScreenPageScroll fills in list order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Qualalin.Util
{
    public class ScreenScrollContents : MonoBehaviour
    {
        public List<GameObject> listContents;
    }
}
