/*
 * Opens stacked modal dialogs from one prefab and tracks each live dialog by a generated name.
 * Each CoShown overload funnels into g_CoShown or g_CoShownOverlay. These instantiate the prefab
 * under a canvas, turn a ButtonType into up to three translated labels, register a unique name in
 * objNameLst, report that name through the action callback, and return the dialog's own CoShown
 * enumerator. The name list is the shared state: IsBusy, Close and ClearAll read it, and
 * DialogBase removes a name through DecreaseCount after its close animation. Close without a name
 * targets the most recently registered dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Qualalin.Util;

namespace Qualalin.Game
{
    public class CmnDialog : SingletonMonoBehaviour<CmnDialog>
    {
        /// <summary>
        /// When null, button labels are used exactly as written in buttonTypeStr, with no word
        /// lookup.
        /// </summary>
        [SerializeField]
        Language language;
        /// <summary>
        /// Prefab cloned for every dialog; the defaultButton property also reads and writes the
        /// DialogBase component on this prefab.
        /// </summary>
        public GameObject dialogObj;
        /// <summary>
        /// Indexed by CanvasType, so it needs an Overlay entry at 0 and a Camera entry at 1.
        /// </summary>
        public GameObject[] canvasObjs;        
        public enum CanvasType
        {
            Overlay,
            Camera,
        }

        /// <summary>
        /// Indexed by (int)ButtonType, so its order must follow the enum. Each entry is a
        /// comma-separated list split into at most three labels: OkCancel gives "OK" and "Cancel",
        /// while None and Max give a single empty label.
        /// </summary>
        readonly string[] buttonTypeStr = new string[]{"", "閉じる", "OK", "OK,Cancel", "はい", "はい,いいえ",""};
        public enum ButtonType
        {
            None,
            Close,
            Ok,
            OkCancel,
            Yes,
            YesNo,

            Max,
        }
        
        /// <summary>
        /// Names of registered dialogs in registration order, so the last entry is the newest
        /// dialog, which Close falls back to.
        /// </summary>
        [SerializeField]
        List<string> objNameLst;

        /// <summary>
        /// Reads and writes the prefab's component, so the value is copied into every dialog
        /// instantiated afterwards. Each dialog's Start resets only its own copy to No, and the
        /// prefab keeps the value until it is set again.
        /// </summary>
        public static DialogBase.DefualtButton defaultButton
        {
            set => SingletonMonoBehaviour<CmnDialog>.Instance.dialogObj.GetComponent<DialogBase>().defaultButton = value;
            get => SingletonMonoBehaviour<CmnDialog>.Instance.dialogObj.GetComponent<DialogBase>().defaultButton;
        }

        /// <summary>
        /// Replaces any serialized list so the registry starts empty.
        /// </summary>
        protected override void InitAwake()
        {
            SingletonMonoBehaviour<CmnDialog>.Instance.objNameLst = new List<string>();
        }

        /// <summary>
        /// Counts only active children of the Camera canvas, so dialogs parented to the Overlay
        /// canvas never make this return true.
        /// </summary>
        public static bool IsExist()
        {
            int nLength = SingletonMonoBehaviour<CmnDialog>.Instance.canvasObjs[(int)CanvasType.Camera].transform.childCount;
            int nIdx    = 0;

            for( int i = 0; i < nLength; i++ )
            {
                if (SingletonMonoBehaviour<CmnDialog>.Instance.canvasObjs[(int)CanvasType.Camera].transform.GetChild(i).gameObject.activeSelf )
                {
                    nIdx++;
                }
            }

            if( nIdx <= 0 ){ return false; }

            return true;
        }

        /// <summary>
        /// Destroys every child of any canvas whose object name is registered, then empties the
        /// registry. Children with unregistered names are left in place.
        /// </summary>
        public static void ClearAll()
        {
            List<GameObject> gameObjs = new List<GameObject>();

            for( int i = 0, nLength = SingletonMonoBehaviour<CmnDialog>.Instance.canvasObjs.Length; i < nLength; i++ )
            {
                for( int j = 0, nLength2 = SingletonMonoBehaviour<CmnDialog>.Instance.canvasObjs[i].transform.childCount; j < nLength2; j++)
                {
                    GameObject dialogObj = SingletonMonoBehaviour<CmnDialog>.Instance.canvasObjs[i].transform.GetChild(j).gameObject;

                    if (SingletonMonoBehaviour<CmnDialog>.Instance.objNameLst.Contains(dialogObj.name))
                    {
                        gameObjs.Add(dialogObj);
                    }
                }
            }

            for( int i = 0, nLength = gameObjs.Count; i < nLength; i++)
            {
                GameObject.Destroy(gameObjs[i]);
                gameObjs[i] = null;
            }

            gameObjs.Clear();
            // Emptying the list also drops names whose objects were not found under any canvas, so
            // GetCount returns 0 afterwards.
            SingletonMonoBehaviour<CmnDialog>.Instance.objNameLst.Clear();
        }

        /// <summary>
        /// Answers whether a dialog with this name is still registered. An empty name, a null list
        /// and an empty list all give false, so callers can pass a name that was never assigned.
        /// </summary>
        public static bool IsBusy(string szObjName)
        {
            if( szObjName == "" )
            {
                return false;
            }
        
            if( SingletonMonoBehaviour<CmnDialog>.Instance.objNameLst == null )
            {
                return false;
            }
        
            if( SingletonMonoBehaviour<CmnDialog>.Instance.objNameLst.Count <= 0 )
            {
                return false;
            }
        
            return SingletonMonoBehaviour<CmnDialog>.Instance.objNameLst.Contains(szObjName);
        }

        /// <summary>
        /// Generates a random 12-character name, retrying until it is unique in objNameLst, then
        /// registers it.
        /// </summary>
        static string RegisterNewName()
        {
            string name = "";

            do
            {
                name = StringUtil.GeneratePassword(12).ToString();
            }
            while (SingletonMonoBehaviour<CmnDialog>.Instance.objNameLst.Contains(name));

            // The name stays registered until DecreaseCount removes it at the end of the close
            // sequence or ClearAll empties the list; IsBusy and Close look it up in the meantime.
            SingletonMonoBehaviour<CmnDialog>.Instance.objNameLst.Add(name);

            return name;
        }
        
        /// <summary>
        /// Returns false only when the list is already empty. Otherwise it removes the first match,
        /// if any, and returns true even when the name was not registered.
        /// </summary>
        public bool DecreaseCount(string szObjName)
        {
            if( SingletonMonoBehaviour<CmnDialog>.Instance.objNameLst.Count == 0 )
            {
                return false;
            }
        
            SingletonMonoBehaviour<CmnDialog>.Instance.objNameLst.Remove(szObjName);
            return true;
        }

        /// <summary>
        /// DialogBase reads this after unregistering a dialog, to learn that the last one has
        /// closed and the saved Joycon input name can be restored.
        /// </summary>
        public int GetCount()
        {
            return SingletonMonoBehaviour<CmnDialog>.Instance.objNameLst.Count;
        }

        /// <summary>
        /// Closes one dialog through its own CloseCallback, which plays the close animation and
        /// later unregisters it; callback runs at the end of that sequence.
        /// </summary>
        public static void Close(string szObjName = "", System.Action callback = null)
        {
            string name = SingletonMonoBehaviour<CmnDialog>.Instance.objNameLst.Find(x => x == szObjName );

            // A given name that is not registered ends the call without doing anything.
            if (string.IsNullOrEmpty(szObjName) == false)
            {
                if (string.IsNullOrEmpty(name))
                {
                    return;
                }
            }

            // With no name, the newest registered dialog is chosen. With an empty registry the
            // name stays empty, and the search below matches only a child named "".
            if (string.IsNullOrEmpty(szObjName))
            {
                if (SingletonMonoBehaviour<CmnDialog>.Instance.objNameLst.Count > 0)
                {
                    // 最後に追加した名前を取得する
                    name = SingletonMonoBehaviour<CmnDialog>.Instance.objNameLst[SingletonMonoBehaviour<CmnDialog>.Instance.objNameLst.Count - 1];
                }
                else
                {
                    name = "";
                }
            }

        
            // Searches DialogBase components under this object, so a dialog is found only if its
            // canvas is a child of CmnDialog. With no match nothing closes and callback is not
            // called.
            var dialogObj = Array.Find(SingletonMonoBehaviour<CmnDialog>.Instance.gameObject.GetComponentsInChildren<DialogBase>(), x => x.gameObject.name == name );
            if (dialogObj != null)
            {
                dialogObj.CloseCallback( callback );
            }
        }

        /// <summary>
        /// Not an iterator itself: the dialog is created, named and activated as soon as this is
        /// called. The text and buttons are set only when the returned DialogBase enumerator is
        /// advanced, for example by yield return or StartCoroutine.
        /// </summary>
        static IEnumerator g_CoShown(System.Action<string> action, string szMsg, ButtonType btnType, System.Action callback0, System.Action callback1, System.Action callback2, System.Action closeCallback)
        {
            // While a fade runs the dialog goes on the Overlay canvas; otherwise it goes on the
            // Camera canvas.
            var type = SingletonMonoBehaviour<Fade>.Instance.IsFading ? CanvasType.Overlay : CanvasType.Camera;
            GameObject newDialogObj = GameObject.Instantiate(SingletonMonoBehaviour<CmnDialog>.Instance.dialogObj, SingletonMonoBehaviour<CmnDialog>.Instance.canvasObjs[(int)type].transform);
        
            // Split returns a new array, so the translation below leaves the table unchanged. For
            // example, YesNo yields two labels and the third button gets "".
            string[] _buttonTypeStr = SingletonMonoBehaviour<CmnDialog>.Instance.buttonTypeStr[(int) btnType].Split(',');
        
            // 単語変換
            if (SingletonMonoBehaviour<CmnDialog>.Instance.language != null)
            {
                for (int i = 0, Max = _buttonTypeStr.Length; i < Max; i++)
                {
                    _buttonTypeStr[i] = SingletonMonoBehaviour<CmnDialog>.Instance.language.GetWord(_buttonTypeStr[i]);
                }
            }

            // The name is registered before the caller receives it through action, so IsBusy and
            // Close already find the dialog when action runs.
            newDialogObj.name = RegisterNewName();
            action( newDialogObj.name );

            // Activation comes after naming, so the instance is already active under its
            // registered name when its Start runs.
            newDialogObj.SetActive(true);
        
            // Missing labels are passed as "", and callback0 to callback2 pair with buttons 0 to
            // 2. The dialog keeps closeCallback for cancelling.
            return newDialogObj.GetComponent<DialogBase>().CoShown(szMsg,
                                                                   _buttonTypeStr[0],
                                                                   _buttonTypeStr.Length >= 2 ? _buttonTypeStr[1] : "",
                                                                   _buttonTypeStr.Length >= 3 ? _buttonTypeStr[2] : "",
                                                                   callback0,
                                                                   callback1,
                                                                   callback2,
                                                                   closeCallback);
        }

        /// <summary>
        /// The _CoShown overloads fill unused button callbacks with null and forward to g_CoShown.
        /// </summary>
        static IEnumerator _CoShown( System.Action<string> action, string szMsg )
        {
            return g_CoShown( action, szMsg, ButtonType.None, null, null, null, null );
        }

        static IEnumerator _CoShown(System.Action<string> action, string szMsg, ButtonType btnType, System.Action callback0, System.Action closeCallback)
        {
            return g_CoShown(action, szMsg, btnType, callback0, null, null, closeCallback);
        }        
        
        static IEnumerator _CoShown(System.Action<string> action, string szMsg, ButtonType btnType, System.Action callback0, System.Action callback1, System.Action closeCallback)
        {
            return g_CoShown(action, szMsg, btnType, callback0, callback1, null, closeCallback);
        }        
        
        static IEnumerator _CoShown(System.Action<string> action, string szMsg, ButtonType btnType, System.Action callback0, System.Action callback1, System.Action callback2, System.Action closeCallback)
        {
            return g_CoShown(action, szMsg, btnType, callback0, callback1, callback2, closeCallback);
        }
        
        /// <summary>
        /// Overloads with an action give the caller the dialog's generated name for later Close or
        /// IsBusy calls.
        /// </summary>
        public static IEnumerator CoShown(System.Action<string> action, string szMsg                                                                                                                       ){ return _CoShown(action, szMsg, ButtonType.None    , null     , null     , null, null        ); }
        public static IEnumerator CoShown(System.Action<string> action, string szMsg, ButtonType btnType, System.Action callback, System.Action closeCallback                             ){ return _CoShown(action, szMsg, btnType        , callback , null     , null, closeCallback ); }
        public static IEnumerator CoShown(System.Action<string> action, string szMsg, ButtonType btnType, System.Action callback0, System.Action callback1, System.Action closeCallback){ return _CoShown(action, szMsg, btnType        , callback0, callback1, null, closeCallback ); }        
        public static IEnumerator CoShown(System.Action<string> action, string szMsg, ButtonType btnType, System.Action callback0, System.Action callback1, System.Action callback2, System.Action closeCallback){ return _CoShown(action, szMsg, btnType        , callback0, callback1, callback2, closeCallback ); }		
		
        /// <summary>
        /// These overloads pass an empty action, so the generated name is not exposed to the
        /// caller.
        /// </summary>
        public static IEnumerator CoShown(string szMsg                                                                                                                       ){ return _CoShown(name => {}, szMsg                       , ButtonType.None    , null   , null     , null, null         ); }
        public static IEnumerator CoShown(string szMsg, ButtonType btnType, System.Action callback, System.Action closeCallback                             ){ return _CoShown(name => {}, szMsg                       , btnType            , callback , null     , null, closeCallback  ); }
        public static IEnumerator CoShown(string szMsg, ButtonType btnType, System.Action callback0, System.Action callback1, System.Action closeCallback){ return _CoShown(name => {}, szMsg                       , btnType            , callback0, callback1, null, closeCallback  ); }        
        public static IEnumerator CoShown(string szMsg, ButtonType btnType, System.Action callback0, System.Action callback1, System.Action callback2, System.Action closeCallback){ return _CoShown(name => {}, szMsg                       , btnType            , callback0, callback1, callback2, closeCallback  ); }		
        
        /// <summary>
        /// PrjDialog.Message turns the message id into text before the dialog is built.
        /// </summary>
        public static IEnumerator CoShown(System.Action<string> action, PrjDialog.Msg eMsg                                                                                                                        ){ return _CoShown(action, PrjDialog.Message( eMsg ), ButtonType.None    , null     , null     , null, null        ); }
        /// <summary>
        /// callback and closeCallback default to null, so this overload also serves calls that give
        /// only a message id and a button type.
        /// </summary>
        public static IEnumerator CoShown(System.Action<string> action, PrjDialog.Msg eMsg, ButtonType btnType, System.Action callback = null, System.Action closeCallback = null                           ){ return _CoShown(action, PrjDialog.Message( eMsg ), btnType        , callback , null     , null, closeCallback ); }
        public static IEnumerator CoShown(System.Action<string> action, PrjDialog.Msg eMsg, ButtonType btnType, System.Action callback0, System.Action callback1, System.Action closeCallback){ return _CoShown(action, PrjDialog.Message( eMsg ), btnType        , callback0, callback1, null, closeCallback ); }        
        public static IEnumerator CoShown(System.Action<string> action, PrjDialog.Msg eMsg, ButtonType btnType, System.Action callback0, System.Action callback1, System.Action callback2, System.Action closeCallback){ return _CoShown(action, PrjDialog.Message( eMsg ), btnType        , callback0, callback1, callback2, closeCallback ); }		

        /// <summary>
        /// Without an action, these forward to the string overloads above, which supply the empty
        /// action.
        /// </summary>
        public static IEnumerator CoShown(PrjDialog.Msg eMsg                                                                                     ){ return CoShown(PrjDialog.Message( eMsg ), ButtonType.None, null     , null         ); }
        public static IEnumerator CoShown(PrjDialog.Msg eMsg, ButtonType btnType, System.Action callback, System.Action closeCallback            ){ return CoShown(PrjDialog.Message( eMsg ), btnType        , callback , closeCallback ); }
        public static IEnumerator CoShown(PrjDialog.Msg eMsg, ButtonType btnType, System.Action callback0, System.Action callback1, System.Action closeCallback ){ return CoShown(PrjDialog.Message( eMsg ), btnType        , callback0, callback1, closeCallback ); }        
        public static IEnumerator CoShown(PrjDialog.Msg eMsg, ButtonType btnType, System.Action callback0, System.Action callback1, System.Action callback2, System.Action closeCallback ){ return CoShown(PrjDialog.Message( eMsg ), btnType        , callback0, callback1, callback2, closeCallback ); }		
		

        /// <summary>
        /// Same steps as g_CoShown, except that the canvas is always Overlay whether or not a fade
        /// is running.
        /// </summary>
        static IEnumerator g_CoShownOverlay(System.Action<string> action, string szMsg, ButtonType btnType, System.Action callback0, System.Action callback1, System.Action callback2, System.Action closeCallback)
        {
            var type = CanvasType.Overlay;
            GameObject newDialogObj = GameObject.Instantiate(SingletonMonoBehaviour<CmnDialog>.Instance.dialogObj, SingletonMonoBehaviour<CmnDialog>.Instance.canvasObjs[(int)type].transform);

            string[] _buttonTypeStr = SingletonMonoBehaviour<CmnDialog>.Instance.buttonTypeStr[(int) btnType].Split(',');
        
            // 単語変換
            if (SingletonMonoBehaviour<CmnDialog>.Instance.language != null)
            {
                for (int i = 0, Max = _buttonTypeStr.Length; i < Max; i++)
                {
                    _buttonTypeStr[i] = SingletonMonoBehaviour<CmnDialog>.Instance.language.GetWord(_buttonTypeStr[i]);
                }
            }
            
            newDialogObj.name = RegisterNewName();
            action( newDialogObj.name );

            newDialogObj.SetActive(true);
        
            return newDialogObj.GetComponent<DialogBase>().CoShown(szMsg,
                                                                   _buttonTypeStr[0],
                                                                   _buttonTypeStr.Length >= 2 ? _buttonTypeStr[1] : "",
                                                                   _buttonTypeStr.Length >= 3 ? _buttonTypeStr[2] : "",
                                                                   callback0,
                                                                   callback1,
                                                                   callback2,
                                                                   closeCallback);
        }

        static IEnumerator _CoShownOverlay(System.Action<string> action, string szMsg, ButtonType btnType, System.Action callback0, System.Action callback1, System.Action closeCallback)
        {
            return g_CoShownOverlay(action, szMsg, btnType, callback0, callback1, null, closeCallback);
        }
        
        /// <summary>
        /// Only the two-button form exists for the overlay path; the third button callback is
        /// always null.
        /// </summary>
        public static IEnumerator CoShownOverlay(System.Action<string> action, PrjDialog.Msg eMsg, ButtonType btnType, System.Action callback0, System.Action callback1, System.Action closeCallback){ return _CoShownOverlay(action, PrjDialog.Message( eMsg ), btnType        , callback0, callback1,       closeCallback ); }
	}

}
