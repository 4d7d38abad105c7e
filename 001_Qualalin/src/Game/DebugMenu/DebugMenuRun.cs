/*
 * Builds and drives a debug menu as stacked UI windows. Awake starts a coroutine that waits until
 * QualalinGame reports Started. It then builds one page per game object (penv, gbal, gbal.note)
 * with DebugMenuPageBuilder and opens a root window holding every page's items plus an Exit row.
 * The public CreateWindow(List) opens a sub-window with a Back row and disables the window below
 * it. DebugMenuInit and DebugMenuExit bracket a menu session by swapping Joycon.ValidName and
 * restoring it afterwards.
 */
using UnityEngine;
using System.Collections;
using Qualalin.Game.DebugMenu;
using System.Collections.Generic;
using UnityEngine.UI;
using Qualalin.Lib;
using Qualalin.Game;
using Random = UnityEngine.Random;

namespace Qualalin.Game.DebugMenu
{

 
public class DebugMenuRun : MonoBehaviour
    {
        //生成元オブジェクトを格納。
        //0:Window
        //1:IntBox
        //2:FloatBox
        //3:CheckBox
        //4:TextBox
        //5:Label
        //6:DropDown        
        //7:GroupPanel      
        //8:ClassMenu       
        //9:ListMenu        
        //10:MethodMenu     
        //11:EndWindow      
        //12:EndButton      
        //13:ByteBox        
        public List<GameObject> prefabObjects;

        /// <summary>
        /// Stays null until the startup coroutine creates it, and while it is null DataPageInit
        /// does nothing.
        /// </summary>
        public List<DebugMenuItem> dataPage;

        //スクロールの中身のオブジェクトを初期化してから入れるため保持
        private GameObject scrollViewContent;
        //コマンド取得前の文字を入れる。
        private string oldValidName;
        //コマンドを押している間「True」。
        private bool menuRunPlayFlag;

        /// <summary>
        /// Setup runs as a coroutine because it has to wait for the game manager, so the window
        /// appears only after that wait ends.
        /// </summary>
        private void Awake()
        {
            //初期化
            StartCoroutine(DebugMenuRunInit());
        }


        /// <summary>
        /// Saves Joycon.ValidName so DebugMenuExit can restore it. It then switches ValidName to
        /// the name the window components write to Joycon.InputName and rebuilds the page list.
        /// Window objects that already exist are not rebuilt here.
        /// </summary>
        public void DebugMenuInit()
        {
            //ジョイコンの入力を渡さないように保留する。
            oldValidName = Joycon.ValidName;
            Joycon.ValidName = "DebugMenuCheck";

            DataPageInit();
        }

        /// <summary>
        /// Returns true once per session: the first L-stick trigger latches menuRunPlayFlag, and
        /// every later call returns false until DebugMenuExit clears it.
        /// </summary>
        public bool DrawDebugMenuCommandCheck()
        {
            if (!menuRunPlayFlag)
            {
                if (Joycon.Button.GetTrigger(0, Joycon.BUTTON.STICK_L))
                {
                    menuRunPlayFlag = true;
                    return true;
                }
            }
            return false;
        }

        public void DebugMenuExit()
        {
            //入力を元に戻す。
            Joycon.ValidName = oldValidName;
            // Clearing the saved name and the latch lets the next DebugMenuInit and
            // DrawDebugMenuCommandCheck cycle start from a clean state.
            oldValidName = "";
            menuRunPlayFlag = false;
        }

        private IEnumerator DebugMenuRunInit()
        {
            //ゲームマネージャーの初期化待ち
            while (!QualalinGame.Instance.Started)
            {
                yield return null;
            }

            dataPage = new List<DebugMenuItem>();

            // Fixed hierarchy path: child 1, its first child, then that child's first child must
            // be the container that windows are instantiated into. Changing the prefab layout
            // breaks this lookup.
            scrollViewContent = transform.gameObject.transform.GetChild(1).GetChild(0).GetChild(0).gameObject;

            // Pages have to exist before CreateWindow, because it reads dataPage.
            DataPageInit();
            CreateWindow();
            yield return null;
        }

        /// <summary>
        /// Order matches the order in which DataPageInit adds pages (0 penv, 1 gbal, 2 gbal.note),
        /// so Max equals the page count, 3.
        /// </summary>
        private enum PageNum
        {
            Penv,
            Gbal,
            GNote,
            Max
        }

        /// <summary>
        /// 各種デバッグメニューの一番上に出る項目の初期化
        /// </summary>
        private void DataPageInit()
        {
            if (dataPage != null)
            {
                // Clearing first means repeated calls from DebugMenuInit replace the pages instead
                // of appending duplicates.
                dataPage.Clear();

                //ページ生成
                var builder = new DebugMenuPageBuilder();
                //Penv
                dataPage.Add(builder.Build(QualalinGame.Instance.penv));

                //gbal
                dataPage.Add(builder.Build(QualalinGame.Instance.gbal));
                //note
                dataPage.Add(builder.Build(QualalinGame.Instance.gbal.note));

                builder = null;
            }
        }

        /// <summary>
        /// Indexes into prefabObjects, so the inspector list must keep this order. Window (0), Back
        /// (11) and Exit (12) are fetched by index, while item rows are found by name in
        /// CreateItem.
        /// </summary>
        private enum PrefabNum
        {
            Window,
            InitBox,
            FloatBox,
            CheckBox,
            TextBox,
            Label,
            DropDown,
            GroupPanel,
            ClassMenu,
            ListMenu,
            MethodMenu,
            Back,
            Exit,
            ByteBox,
            Max
        }

        private void CreateWindow()
        {
            // The root window goes into the scroll content and is the one that takes input.
            GameObject tmpObj = Instantiate(prefabObjects[(int)PrefabNum.Window].gameObject, scrollViewContent.transform);
            tmpObj.transform.GetComponent<DebugMenuWindowSelect>().OperateSet(true);
            // Every page's items go into this single window, in page order.
            for (int i = 0; i < dataPage.Count; i++)
            {
                CreateItem(tmpObj, dataPage[i].Item);
            }
            // The Exit row is added after all item rows and initialized with a null item and this
            // menu's GameObject.
            Instantiate(prefabObjects[(int)PrefabNum.Exit].gameObject, tmpObj.transform.GetChild(0).GetChild(0).transform).transform.GetComponent<DebugMenuItemSelect>().KeySelectInit(null, gameObject);
        }

        public void CreateWindow(List<DebugMenuItem> setItem)
        {
            // The new window becomes the last child of the scroll content and is enabled for
            // input.
            GameObject tmpObj = Instantiate(prefabObjects[(int)PrefabNum.Window].gameObject, scrollViewContent.transform);
            tmpObj.transform.GetComponent<DebugMenuWindowSelect>().OperateSet(true);

            // After the Instantiate the new window is the last child, so childCount - 2 is the
            // window opened before it; for example, 3 children give index 1. The clamp keeps the
            // index non-negative.
            int objCount = scrollViewContent.transform.childCount - 2;
            if (objCount < 0)
            {
                objCount = 0;
            }

            // Disabling the previous window leaves only the new one reacting to the controller.
            scrollViewContent.transform.GetChild(objCount).gameObject.transform.GetComponent<DebugMenuWindowSelect>().OperateSet(false);
            CreateItem(tmpObj, setItem);
            // The Back row is appended after the items and, unlike Exit, is not passed to
            // KeySelectInit.
            Instantiate(prefabObjects[(int)PrefabNum.Back].gameObject, tmpObj.transform.GetChild(0).GetChild(0).transform);
        }

        /// <summary>
        /// 投入されたリストをもとにウィンドウの生成を行う
        /// </summary>
        /// <param name="setObj">
        /// 生成したウインドウ
        /// </param>
        /// <param name="setItem">
        /// 生成するアイテムのリスト
        /// </param>
        private void CreateItem(GameObject setObj, List<DebugMenuItem> setItem)
        {
            for (int i = 0; i < setItem.Count; i++)
            {
                string getName = setItem[i].ControlName;
                // The prefab is chosen by matching its GameObject name to ControlName. With no
                // match, FindIndex returns -1, and indexing with it throws
                // ArgumentOutOfRangeException.
                int prefabIndex = prefabObjects.FindIndex(obj => obj.name == getName);
                // Rows go under the window's child 0 / child 0, the same container the Back and
                // Exit rows use.
                GameObject createdObj = Instantiate(prefabObjects[prefabIndex].gameObject, setObj.transform.GetChild(0).GetChild(0).transform);

                //項目の初期化
                createdObj.transform.GetComponent<DebugMenuItemSelect>().KeySelectInit(setItem[i], gameObject);

                //項目名をセットする。
                createdObj.transform.GetComponent<DebugMenuItemSelect>().SetDrawCaptionName(createdObj, setItem[i].Caption);

                //値をセット
                createdObj.transform.GetComponent<DebugMenuItemSelect>().SetDrawValue(setItem[i].GetValue());
                //バイト配列の値をセットする。
                createdObj.transform.GetComponent<DebugMenuItemSelect>().SetDrawByte(setItem[i].GetValue());

                createdObj.transform.GetComponent<DebugMenuItemSelect>().ChackDrawToggle(setItem[i].GetValue());
                createdObj.transform.GetComponent<DebugMenuItemSelect>().CreateDropDownOptions();
            }
        }
    }


}
