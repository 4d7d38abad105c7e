/*
 * Tab graphic with two states: SetStat(true) shows onObj and hides offObj, false does the reverse,
 * so exactly one of the two objects is active after each call.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Qualalin
{
    public class DictionaryTab : MonoBehaviour
    {
        [SerializeField] private GameObject onObj;
        [SerializeField] private GameObject offObj;

        public void SetStat(bool bStat)
        {
            if (bStat)
            {
                onObj.SetActive(true);
                offObj.SetActive (false);
            }
            else
            {

                onObj.SetActive(false);
                offObj.SetActive(true);
            }
        }


    }
}
