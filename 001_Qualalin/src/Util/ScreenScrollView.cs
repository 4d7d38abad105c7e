/*
 * Pages horizontally through a ring of content objects and keeps only the current page and its two
 * neighbours active. Setup takes the page list from a child ScreenScrollContents and shows the
 * initial page. After that, pages change through SetPage in four ways: a drag past an eighth of a
 * page, NextPage or PrevPage, controller buttons, or a repeating timer. SetPage updates the index,
 * visibility, sibling order, content offset and the arrows on the ScreenPageScroll owner, and
 * restarts the auto-advance countdown. With loopInfinity off, the ends do not wrap.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Qualalin.Util
{
    /// <summary>ページ送りくん</summary>
    public class ScreenScrollView : ScrollRect
    {
        /// <summary>ページ送り</summary>
        [SerializeField]
        private float pageWidth = 1920f;
        /// <summary>ページ送り</summary>
        [SerializeField]
        private float pageWaitTime = 10f;

        private ScreenPageScroll pageScroll;
        private int pageIndex;
        private int numPages;
        private System.Collections.Generic.List<GameObject> listContents;
        private bool isDrag;
        private float waitTime;
        private bool loopInfinity = true;


        /// <summary>初期化</summary>
        public void Setup(ScreenPageScroll pageScroll, int numPages, int initialPage, float pageWidth, float pageWaitTime, bool loopInfinity=true)
        {
            this.pageScroll = pageScroll;

            var contents = GetComponentInChildren<ScreenScrollContents>();

            listContents = contents.listContents;
            listContents.ForEach(o => o.SetActive(false));
            // Set before SetPage so that its end-of-list check compares against the initial page;
            // an offset of 0 never triggers that check.
            pageIndex = initialPage;
            this.numPages = numPages;
            this.pageWidth = pageWidth;
            this.pageWaitTime = pageWaitTime;
            this.loopInfinity = loopInfinity;
            SetPage(initialPage, 0);
        }

        /// <summary>ページ設定</summary>
        private bool SetPage(int index, float offset)
        {
            bool isDisp;
            bool bSpecialCase = false;

            //先端同士なら、端移動
            int prev = pageIndex;
            // In non-looping mode, a move from the first page to the last, or from the last to the
            // first, in the wrapping direction is refused. The index stays, the content is not
            // moved and the method returns false. For example, PrevPage on page 0 passes index
            // numPages-1 with a negative offset and lands here.
            if (!loopInfinity && prev==0 && index==numPages-1 && offset < 0)
            {
                pageIndex = 0;
                bSpecialCase = true;
            }
            else if (!loopInfinity && prev==numPages-1 && index == 0 && offset > 0)
            {
                pageIndex = numPages - 1;
                bSpecialCase = true;
            }
            else
            {
                pageIndex = index;
            }

            // Neighbours wrap around: with 5 pages and page 0 current, prev is 4 and next is 1.
            // numPages must be above zero for the modulo.
            int prevPageIndex = (pageIndex + numPages - 1) % numPages;
            int nextPageIndex = (pageIndex + 1) % numPages;

            for (int i = 0; i < numPages; i++)
            {
                isDisp = true;

                if (i == pageIndex || i == prevPageIndex || i == nextPageIndex) //present/next/prev
                {
                    if (!loopInfinity)
                    {
                        if (pageIndex == 0)
                        {
                            // In non-looping mode the wrapped neighbour stays active but its Image
                            // is disabled, so at the first page the last page is not drawn.
                            if (i == prevPageIndex) isDisp = false;
                        }
                        else if (pageIndex == numPages - 1)
                        {
                            if (i == nextPageIndex) isDisp = false;
                        }
                    }

                    //表示制御
                    listContents[i].GetComponent<Image>().enabled = isDisp;
                    listContents[i].SetActive(true);
                }
                else  //others
                {
                    listContents[i].SetActive(false);
                }
            }

            //オブジェクト順
            listContents[nextPageIndex].transform.SetSiblingIndex(0);
            listContents[pageIndex].transform.SetSiblingIndex(0);
            listContents[prevPageIndex].transform.SetSiblingIndex(0);

            // Sets content x to the given offset; a drag released at x = -300 with width 1920
            // arrives here as -300 + 1920 = 1620.
            if (!bSpecialCase)
            {
                var pos = content.anchoredPosition;
                pos.x = offset;
                content.anchoredPosition = pos;
            }

            //矢印表示判定
            if (!loopInfinity && pageIndex<=0) pageScroll.SetYajiActive(false, true);
            else if (!loopInfinity && pageIndex >= numPages-1) pageScroll.SetYajiActive(true, false);
            else pageScroll.SetYajiActive(true, true);

            //ドラッグ待ち時間
            InitParam();

            return !bSpecialCase;
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            //ドラッグ待ち時間
            InitParam();
        }
        /// <summary>ドラッグ開始</summary>
        public override void OnBeginDrag(PointerEventData eventData)
        {
            base.OnBeginDrag(eventData);

            //ドラッグ待ち時間
            InitParam(true);
        }
        /// <summary>ドラッグ終了</summary>
        public override void OnEndDrag(PointerEventData eventData)
        {
            base.OnEndDrag(eventData);
            var pos = content.anchoredPosition;

            // The threshold is an eighth of the page width, 240 for 1920; shorter drags leave the
            // page index unchanged.
            if (pos.x < -(pageWidth * 0.125f))
            {
                SetPage((pageIndex + 1) % numPages, pos.x + pageWidth);
            }
            else if (pos.x > (+(pageWidth * 0.125f)))
            {
                SetPage((pageIndex + numPages - 1) % numPages, pos.x - pageWidth);
            }

            //ドラッグ待ち時間
            InitParam();
        }

        /// <summary>前のページ</summary>
        public bool PrevPage()
        {
            return SetPage((pageIndex + numPages - 1) % numPages, -pageWidth);
        }

        /// <summary>次のページ</summary>
        public bool NextPage()
        {
            return SetPage((pageIndex + 1) % numPages, pageWidth);
        }

        //***************************************************************
        //ページ送りくん自動制御
        void Update()
        {
            // Nothing runs until a ScreenPageScroll has been set and reports Started.
            if (pageScroll == null || pageScroll.Started == false) return;

            //ページ操作 x=閉じる, LR=戻る進む
            Qualalin.Lib.Joycon.InputName = "ScreenPageScroll";
            if (Qualalin.Lib.Joycon.Button.GetTrigger(0, 0x0002))   //x
            {
                pageScroll.OnClickedCancel();
            }
            else if (Qualalin.Lib.Joycon.Button.GetDirect(0, 0x0040))   //r
            {
                if (Qualalin.Lib.Joycon.Button.GetSequence(0, 0x0040))
                {
                    pageScroll.OnClickedPrevData();
                }
            }
            else if (Qualalin.Lib.Joycon.Button.GetDirect(0, 0x0080))   //l
            {
                if (Qualalin.Lib.Joycon.Button.GetSequence(0, 0x0080))
                {
                    pageScroll.OnClickedNextData();
                }
            }

            //***** ページ送りくん自動制御
            if (pageWaitTime > 0)
            {
                if (isDrag == false)
                {
                    waitTime += Time.deltaTime;
                    if (waitTime >= pageWaitTime)
                    {
                        NextPage();
                        waitTime = 0;
                    }
                }
            }
            else
            {
                //待機解除
                waitTime = 0;
            }
        }

        /// <summary>ドラッグ待機初期化</summary>
        private void InitParam(bool bDrag = false)
        {
            // Restarts the auto-advance countdown from zero.
            isDrag = false;
            waitTime = 0;
        }


    }//class


}
