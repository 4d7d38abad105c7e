/*
 * Shared selection logic for the title menus. Init picks the starting entry from a mode name,
 * draws each item as selected or not and places the cursor. InputUpdate then turns pad buttons and
 * right-clicks into moving the selection, confirming or cancelling, and stores the outcome in
 * nextMode as a Process.Mode; NextModeReset puts it back to Max. The item count is MenuMode.Max or
 * ExMenuMode.Max depending on menuType, so menuItem must hold at least that many entries.
 */
using UnityEngine;
using System.Collections.Generic;

using Qualalin.Lib;
using Qualalin.Game;
using Qualalin.Util;
using static Qualalin.Lib.Joycon;

namespace Qualalin.Title
{
    /// <summary>
    /// Title画面のメニュー操作ベース
    /// </summary>
    public class TitleMenuBase : MonoBehaviour
    {
        [SerializeField]
        protected List<TitleMenuItemBase> menuItem;

        [SerializeField]
        protected Transform cursorTns;

        [SerializeField]
        protected TitleMenu.MenuType menuType;

        [SerializeField]
        protected int _menuMode;
        public int menuMode{ get{ return _menuMode; } }

        [SerializeField]
        protected Process.Mode nextMode;
        public Process.Mode NextMode{ get{ return nextMode; } }


        /// <summary>
        /// 指定文字列が拡張メニューか確認する
        /// </summary>
        public virtual bool IsExMenu( Process.Mode eMode )
        {
            return IsExMenu( eMode.ToString() );
        }
        /// <summary>
        /// "Max" is rejected first because Enum.IsDefined would accept it as a member name of
        /// ExMenuMode.
        /// </summary>
        public virtual bool IsExMenu( string szMode )
        {
            if ( szMode == "Max" ){
                return false;
            }

            if ( System.Enum.IsDefined( typeof(TitleMenu.ExMenuMode), szMode ) ){
                return true;
            }
            return false;
        }

        /// <summary>
        /// A szMode of "Max" means there is no earlier selection: the main menu then starts on Load
        /// when the saved flag is set and on Start otherwise, and the extra menu starts on OmkAlb.
        /// A name that does not parse falls back to that same first entry. Enum.TryParse also
        /// accepts numeric text, so "3" selects Option on the main menu. An unknown menuType
        /// returns before anything is drawn.
        /// </summary>
        public virtual void Init( string szMode )
        {
        int iMenuMax = 0;
        switch ( menuType )
        {
        case TitleMenu.MenuType.Nomal:
        {
            iMenuMax = (int)TitleMenu.MenuMode.Max;
            if ( szMode == "Max" ){
                if ( QualalinGame.Instance.ndat.playenv.flgSaved ){
                    _menuMode = (int)TitleMenu.MenuMode.Load;
                }
                else{
                    _menuMode = (int)TitleMenu.MenuMode.Start;
                }
                break;
            }
            TitleMenu.MenuMode eMode;
            if ( System.Enum.TryParse( szMode, out eMode ) )
            {
                _menuMode = (int)eMode;
            }
            else
            {
                _menuMode = (int)TitleMenu.MenuMode.Start;
            }
        }break;
        case TitleMenu.MenuType.Extra:
        {
            iMenuMax = (int)TitleMenu.ExMenuMode.Max;
            if ( szMode == "Max" ){
                _menuMode = (int)TitleMenu.ExMenuMode.OmkAlb;
                break;
            }
            TitleMenu.ExMenuMode eMode;
            if ( System.Enum.TryParse( szMode, out eMode ) )
            {
                _menuMode = (int)eMode;
            }
            else
            {
                _menuMode = (int)TitleMenu.ExMenuMode.OmkAlb;
            }
        }break;
        default:
        {
            return;
        }
        }

        // 初期化
        {
            // Every item up to the menu's Max is redrawn, so a highlight left over from an earlier
            // Init is cleared.
            for ( int i = 0; i < iMenuMax; ++i )
            {
                if ( i == _menuMode )
                {
                    menuItem[ i ].Draw( true );
                }
                else
                {
                    menuItem[ i ].Draw( false );
                }
            }
            CursorMove( _menuMode );
            NextModeReset();
        }
        }

        public virtual void NextModeReset()
        {
            nextMode = Process.Mode.Max;
        }

        protected virtual void CursorMove( int iMode )
        {
            if ( cursorTns == null ) return;
            // With worldPositionStays false the cursor keeps its local offset under the new item,
            // and moving it to the last sibling draws it above that item's other children.
            cursorTns.SetParent( menuItem[ iMode ].transform, false );
            cursorTns.SetAsLastSibling();
        }

        /// <summary>
        /// Returns false, with no sound or redraw, when iMode is already selected; OnClickItem uses
        /// this to tell a first click from a confirming one.
        /// </summary>
        protected virtual bool ModeChange( int iMode )
        {
            if ( _menuMode != iMode )
            {
                SoundUtil.Sse.Play( "SSE_004" );
                menuItem[ _menuMode ].Draw( false );
                menuItem[ iMode ].Draw( true );
                CursorMove( iMode );
                _menuMode = iMode;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Wraps at both ends. On the main menu (Max 6), -1 from Start gives 5 (AppExit) and +1
        /// from AppExit gives 0; the extra menu wraps within its five entries.
        /// </summary>
        protected virtual void ModeChangeAdd( int iAdd )
        {
            int iMenuMax = (int)TitleMenu.MenuMode.Max;
            int iMode = _menuMode;

            if ( menuType == TitleMenu.MenuType.Extra )
            {
                iMenuMax = (int)TitleMenu.ExMenuMode.Max;
            }

            iMode += iAdd;
            if ( iMode < 0 )
            {
                iMode = iMenuMax-1;
            }
            else if ( iMenuMax <= iMode )
            {
                iMode = 0;
            }
            ModeChange( iMode );
        }

        public bool IsButtonSequence( uint uiBtn )
        {
            return Button.GetSequence( 0, uiBtn );
        }

        protected virtual bool IsButtonClick( uint uiBtn )
        {
            return Button.GetTrigger( 0, uiBtn );
        }

        /// <summary>
        /// On the main menu, Start maps to START_PROCESS_MODE and any other entry maps to the
        /// Process.Mode with the same name; when no such name exists, nextMode keeps its old value.
        /// On the extra menu an unmatched name goes to Title. The confirm sound plays in every
        /// case.
        /// </summary>
        protected virtual void InputOk()
        {
            if ( menuType == TitleMenu.MenuType.Nomal )
            {
                TitleMenu.MenuMode eMode = (TitleMenu.MenuMode)_menuMode;
                switch ( eMode )
                {
                case TitleMenu.MenuMode.Start:
                    {
                        nextMode = TitleMenu.START_PROCESS_MODE;
                    }break;
                default:
                    {
                        eMode = (TitleMenu.MenuMode)_menuMode;
                        Process.Mode eNxt;
                        if ( System.Enum.TryParse( eMode.ToString(), out eNxt ) )
                        {
                            nextMode = eNxt;
                        }
                    }break;
                }
            }
            else
            {
                Process.Mode eNxt;
                if ( System.Enum.TryParse( ((TitleMenu.ExMenuMode)_menuMode).ToString(), out eNxt ) )
                {
                    nextMode = eNxt;
                }
                else
                {
                    nextMode = Process.Mode.Title;
                }
            }
            SoundUtil.Sse.Play( "SSE_000" );
        }

        protected virtual void InputCancel()
        {
            nextMode = Process.Mode.Title;
            SoundUtil.Sse.Play( "SSE_002" );
        }

        /// <summary>
        /// デフォルトの更新処理
        /// </summary>
        public virtual bool InputUpdate()
        {
            // The right-click is read before the chain so it can join the cancel test. The
            // branches run in order, so a call performs at most one action.
            bool bSlct = false;

            bool bRetn = false;
            bRetn = Mouse.IsRightClick();

            if ( Button.GetTrigger( 0, 1u ) )
            {
                InputOk();
                bSlct = true;
            }
            else
            if ( Button.GetTrigger( 0, 2u ) || bRetn )
            {
                InputCancel();
                bSlct = true;
            }
            else
            if ( Button.GetDirect( 0, 8192u ) )
            {
                if ( Button.GetSequence( 0, 8192u ) )
                {
                    ModeChangeAdd( -1 );
                }
                bSlct = true;
            }
            else if ( Button.GetDirect( 0, 32768u ) )
            {
                if ( Button.GetSequence( 0, 32768u ) )
                {
                    ModeChangeAdd( +1 );
                }
                bSlct = true;
            }
            return bSlct;
        }

        /// <summary>
        /// kbdに配置したメニューitemからのイベント発行用メソッド
        /// </summary>
        public virtual void OnClickItem( int iType )
        {
            if ( ModeChange( iType ) == false )
            {
                InputOk();
            }
        }
    }

}
