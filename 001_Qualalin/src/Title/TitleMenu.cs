/*
 * Drives the title menu's item list and its flip-in animation. FinInit turns every item 90 degrees
 * about the X axis, and FinAnim then rotates them back to flat one after another in a DOTween
 * sequence, waiting until it completes. The empty CursorMove override means the base class never
 * moves a cursor for this menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

using Qualalin.Lib;
using Qualalin.Game;
using Qualalin.Util;
using static Qualalin.Lib.Joycon;

namespace Qualalin.Title
{
    /// <summary>
    /// Title画面のメニュー操作クラス
    /// </summary>
    public class TitleMenu : TitleMenuBase
    {
        #region enum & const
        public enum MenuType
        {
            Nomal = 0,
            Extra,

            Max,
        }

        public enum MenuMode
        {
            Start=0,
            Load,
            Omake,
            Option,
            Credit,

            AppExit,

            Max,
        }

        /// <summary>
        /// OmkSnd comes after Max, so it lies outside the range used to draw items and wrap the
        /// selection, yet IsExMenu still accepts its name.
        /// </summary>
        public enum ExMenuMode
        {
            OmkAlb=0,
            OmkChr,
            OmkEve,
            Dictionary,

            Title,

            Max,

            OmkSnd,
        }
        
        public const Process.Mode START_PROCESS_MODE = Process.Mode.Proceed;
        #endregion

        [SerializeField]
        private List<RectTransform> itemRectTrns;

        protected override void CursorMove( int iMode ){
        }

        /// <summary>
        /// itemRectTrns needs at least as many entries as menuItem, since the loop indexes both
        /// with the same count.
        /// </summary>
        public void FinInit()
        {
            if ( menuType == MenuType.Nomal )
            {
                menuItem[ (int) MenuMode.Credit ].gameObject.SetActive( true );
            }

            if ( menuType == MenuType.Nomal )
            {
                menuItem[ (int) MenuMode.AppExit ].gameObject.SetActive( true );
            }

            int iCnt = menuItem.Count;
            for (int i = 0; i < iCnt; ++i)
            {
                itemRectTrns[i].localRotation = Quaternion.Euler( 90.0f, 0.0f, 0.0f );
            }
        }

        /// <summary>
        /// Needs at least one item, because the first rotation is appended unconditionally; the
        /// loop yields each frame until OnComplete clears bPlay.
        /// </summary>
        public IEnumerator FinAnim()
        {
            var seq = DOTween.Sequence();
            
            int iCnt = menuItem.Count;
            bool bPlay = true;

            seq.Append( itemRectTrns[0].DOLocalRotate( Vector3.zero, 0.03f ) );

            int iNxt = 1;
            while ( iNxt < iCnt )
            {
                seq.Append( itemRectTrns[iNxt].DOLocalRotate( Vector3.zero, 0.03f ) ).SetDelay( 0.015f );
                ++iNxt;
            }

            seq.OnComplete( () => { bPlay = false; } );
            while ( bPlay )
            {
                yield return null;
            }
        }
    }

}
