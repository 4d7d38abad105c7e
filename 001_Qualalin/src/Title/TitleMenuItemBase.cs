/*
 * Switches a title menu entry between its unselected and selected look by toggling two child
 * objects, and sets whether its UI button accepts clicks.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Qualalin.Title
{
    public class TitleMenuItemBase : MonoBehaviour
    {
        private enum ItemState
        {
            NoSelect=0,
            Select,

            Max
        }

        [SerializeField]
        protected List<GameObject> itemObj;

        [SerializeField]
        protected Button button;

        public virtual void Init( bool bSlct = false, bool bBtn = true )
        {
            button.interactable = bBtn;
            Draw( bSlct );
        }

        /// <summary>
        /// itemObj needs at least two entries: index 0 shows while unselected and index 1 while
        /// selected, and exactly one of them is active after each call.
        /// </summary>
        public virtual void Draw( bool bSlct )
        {
            if ( bSlct )
            {
                itemObj[(int)ItemState.NoSelect].SetActive( false );
                itemObj[(int)ItemState.Select].SetActive( true );
            }
            else
            {
                itemObj[(int)ItemState.NoSelect].SetActive( true );
                itemObj[(int)ItemState.Select].SetActive( false );
            }
        }
    }

}
