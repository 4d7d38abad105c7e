/*
 * Shows a value's label, or a placeholder when the value is not open, and colours it from four
 * entries chosen by selection and on-state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Qualalin.Option {
    public class OptionItemValueText : MonoBehaviour {

        private const string HATENA_STRING = "？？？？";

        [SerializeField] private string textStr;

        [SerializeField] private Text text;

        [SerializeField] private List<Color> color;

        /// <summary>
        /// Caches the label set up in the scene so SetData can restore it after showing the
        /// placeholder.
        /// </summary>
        protected virtual void Awake(){
            textStr = text.text;
        }

        public void SetData( bool bOpen ) {
            text.text = ( bOpen ) ?	textStr : HATENA_STRING;
        }

        public void SetActive( bool bItemSelect ,bool bOn ) {

            int on		= ( bOn 			== true ) ? 1 : 0;
            int sele	= ( bItemSelect == true ) ? 2 : 0;

            // The index is 2 for a selected row plus 1 when on: unselected off 0, unselected on 1,
            // selected off 2, selected on 3.
            text.color = color[ sele + on ];
        }
    }
}
