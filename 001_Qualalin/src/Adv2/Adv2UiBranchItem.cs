/*
 * One selectable entry in the branch choice UI. Init stores a new SelectionItem built from the
 * argument and fills every text with its converted text in the current language. It sets the
 * selected images, and deactivates the object when the text is empty. It then puts the entry at
 * its start position and alpha and disables the button. Board 0 shows the unselected look and
 * board 1 the selected one, switched by Select. The tween methods animate the first active board
 * or the canvas group, and return null when none of the first textcnt boards is active.
 */
namespace Qualalin.Adv2
{
    using DG.Tweening;
    using NaughtyAttributes;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class Adv2UiBranchItem : Adv2UiBase
    {
        [SerializeField, ReadOnly, Header("Anim Param")]
        private int boadcnt;
        [SerializeField]
        private List<RectTransform> boadRects;
        [SerializeField]
        private List<UnityEngine.UI.Text> texts;
        [SerializeField]
        private List<UnityEngine.UI.Image> selectedImgs;
        [SerializeField]
        private UnityEngine.UI.Button button;
        [SerializeField]
        private bool selected;
        /// <summary>
        /// Starting alpha applied by DOTweenInit.
        /// </summary>
        [SerializeField]
        private float DOTWEEN_START_CANVAS_ALPHA;
        /// <summary>
        /// Set from texts.Count in Init and LanguageChange; it bounds the board loops.
        /// </summary>
        [SerializeField, ReadOnly]
        private int textcnt;
        [SerializeField, ReadOnly]
        private int selectedimgcnt;
        [SerializeField, Header("Start Param")]
        private float DOTWEEN_START_ANCHOR_POS_X = 1920f;
        [SerializeField]
        private Vector2 DOTweenStartAnchorPos;
        [SerializeField]
        private Adv2BranchBase.SelectionItem item;

        public int ItemIndex =>
            item.index;

        /// <summary>
        /// Guarantees item is non-null, so ItemIndex and LanguageChange can be called before Init.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            this.DOTweenStartAnchorPos = new Vector2(this.DOTWEEN_START_ANCHOR_POS_X, 0f);
            this.item = this.item ?? new Adv2BranchBase.SelectionItem();
        }

        public virtual void ButtonInteractable(bool bInteractable = false)
        {
            this.button.interactable = bInteractable;
        }

        public virtual void DOTweenInit()
        {
            this.DOTweenStartAnchorPos.x = this.DOTWEEN_START_ANCHOR_POS_X;
            this.SetAnchorPos(this.DOTweenStartAnchorPos);
            this.SetCanvasAlpha(this.DOTWEEN_START_CANVAS_ALPHA);
        }

        /// <summary>
        /// Only the first active board is tweened; the others keep their position. Callers must
        /// handle the null returned when no board is active.
        /// </summary>
        public virtual Tween DOTweenAnchorPos(Vector2 pos, float duration, bool snapping = false)
        {
            for (int i = 0; i < this.textcnt; i++)
            {
                if (this.boadRects[i].gameObject.activeSelf)
                {
                    return this.boadRects[i].DOAnchorPos(pos, duration, snapping);
                }
            }
            return null;
        }

        /// <summary>
        /// The loop only checks whether any board is active; the fade applies to the whole canvas
        /// group.
        /// </summary>
        public virtual Tween DOTweenCanvasAlpha(float endValue, float duration, bool snapping = false)
        {
            for (int i = 0; i < this.textcnt; i++)
            {
                if (this.boadRects[i].gameObject.activeSelf)
                {
                    return this.canvasGrp.DOFade(endValue, duration);
                }
            }
            return null;
        }

        /// <summary>
        /// With a null cItem the text stays empty, so the entry hides itself. Otherwise
        /// Select(false) runs before activation, showing board 0 and hiding board 1.
        /// </summary>
        public virtual void Init(Adv2BranchBase.SelectionItem cItem, bool bSelected = false)
        {
            string text = "";
            if (cItem != null)
            {
                this.item = new Adv2BranchBase.SelectionItem(cItem);
                text = Adv2CmdXMESS.ConvMessStr(this.item.GetText(Qualalin.Game.QualalinGame.Instance.penv.options.LanguageMode));
            }
            this.textcnt = this.texts.Count;
            for (int i = 0; i < this.textcnt; i++)
            {
                this.texts[i].text = text;
            }
            this.selectedimgcnt = this.selectedImgs.Count;
            for (int j = 0; j < this.selectedimgcnt; j++)
            {
                this.selectedImgs[j].gameObject.SetActive(bSelected);
            }
            // Empty text hides every board as well as the object, so the tween methods return null
            // for this entry.
            if (string.IsNullOrEmpty(text))
            {
                for (int k = 0; k < this.textcnt; k++)
                {
                    this.boadRects[k].gameObject.SetActive(false);
                }
                base.gameObject.SetActive(false);
            }
            else
            {
                this.Select(false);
                base.gameObject.SetActive(true);
            }
            // Runs after the boards' active states are final, because SetAnchorPos gives the start
            // position only to active boards.
            this.DOTweenInit();
            this.ButtonInteractable(false);
        }

        public void LanguageChange()
        {
            // Refreshes only when item.text holds exactly three entries; otherwise the texts are
            // left unchanged.
            if (this.item.text.Count == 3)
            {
                this.textcnt = this.texts.Count;
                for (int i = 0; i < this.textcnt; i++)
                {
                    this.texts[i].text = Adv2CmdXMESS.ConvMessStr(this.item.GetText(Qualalin.Game.QualalinGame.Instance.penv.options.LanguageMode));
                }
            }
        }

        public virtual void Select(bool bSelect = true)
        {
            this.boadRects[0].gameObject.SetActive(!bSelect);
            this.boadRects[1].gameObject.SetActive(bSelect);
        }

        /// <summary>
        /// Active boards move to pos, and inactive ones reset to zero. Example: after Init, the
        /// shown board sits at the start offset while the hidden one is at the origin.
        /// </summary>
        public virtual void SetAnchorPos(Vector2 pos)
        {
            for (int i = 0; i < this.textcnt; i++)
            {
                if (this.boadRects[i].gameObject.activeSelf)
                {
                    this.boadRects[i].anchoredPosition = pos;
                }
                else
                {
                    this.boadRects[i].anchoredPosition = Vector2.zero;
                }
            }
        }

        public virtual void SetCanvasAlpha(float fAlpha)
        {
            this.canvasGrp.alpha = fAlpha;
        }
    }
}
