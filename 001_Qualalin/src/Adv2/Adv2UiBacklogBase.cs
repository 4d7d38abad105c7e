/*
 * Shows the backlog as a scrolling list of log windows, oldest entry at the top and newest at the
 * bottom, and lets the player replay voices or jump back to an earlier entry. CoStart fills the
 * windows from the backlog ring, fades in and then loops through CoSelect, which polls input each
 * frame, and CoRun, which acts on the result. A cancel fades out and calls Exit. A jump shows a
 * confirm dialog; a broken snapshot shows an OK dialog instead. Either dialog can send control
 * back to selection, and a confirmed jump hands off to CoDataLoad. The selected, canceled,
 * reselect and databroken flags carry the outcome from input handling to CoRun.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.UI;
using Qualalin.Game;
using Qualalin.Lib;
using Qualalin.Util;
using Qualalin.Common;

namespace Qualalin.Adv2
{
public class Adv2UiBacklogBase : Adv2UiMainBase
{
    private const string JOYCON_NAME = "Adv2UiBacklog";

    [SerializeField]
    private string restoreValueName;

    [SerializeField]
    private QualalinScrollRect scrollRect;

    [SerializeField]
    private Transform contentTransform;

    [SerializeField]
    private RectTransform headerRect;

    [SerializeField]
    private RectTransform footerRect;

    [Header("Yaji")]
    [SerializeField]
    private float yajiDuration = 12.0f;

    [SerializeField]
    private float yajiAmp = 6.0f;

    [SerializeField]
    private RectTransform yajiRectU;

    [SerializeField]
    private RectTransform yajiRectD;

    private System.Action cancelCallback;

    [SerializeField]
    private List<Adv2UiLogWindow> logWindows;

    [SerializeField]
    private int oldSaidType;

    [SerializeField]
    [Header("ScrollVeiw")]
    private float tgtNormalizedPosition;

    [SerializeField]
    private float nowNormalizedPosition;

    [SerializeField]
    private bool isSnap;

    [SerializeField]
    private float snapTime;

    [SerializeField]
    private int wheelStat;

    [SerializeField]
    [Header("Selection")]
    private int selectIndex;
    public int SelectIndex { get { return this.selectIndex; } }

    [SerializeField]
    private bool selected;

    [SerializeField]
    private bool canceled;

    [SerializeField]
    private bool reselect;

    [SerializeField]
    private bool databroken;

    [SerializeField]
    [Header("ButtonHelp")]
    private List<ButtonHelp> buttonHelps;

    [SerializeField]
    private ButtonHelp buttonHelp;

    [SerializeField]
    private float yajiPosX;
    [SerializeField]
    private float YajiPosUY;
    [SerializeField]
    private float YajiPosDY;
    [SerializeField]
    private Vector2 yajiPosU;
    [SerializeField]
    private Vector2 yajiPosD;

    protected override void Awake(){
        this.logWindows = new List<Adv2UiLogWindow>();
        int iMax = this.contentTransform.childCount;
        for(int i=0;i<iMax;i++){
            Adv2UiLogWindow logWindow = this.contentTransform.GetChild(i).GetComponent<Adv2UiLogWindow>();
            if(logWindow != null){
                this.logWindows.Add(logWindow);
            }
        }
        this.yajiPosU = new Vector2(this.yajiPosX,this.YajiPosUY);
        this.yajiPosD = new Vector2(this.yajiPosX,this.YajiPosDY);
        base.Awake();
    }

    void Update(){
        // Sway follows a sine of time; because the two arrows add it with opposite signs, they
        // move apart and together symmetrically around their base Y positions.
        float Sway  = Mathf.Sin(Time.time/this.yajiDuration) * this.yajiAmp;
        this.yajiPosU.y = this.YajiPosUY - Sway;
        this.yajiPosD.y = this.YajiPosDY + Sway;
        this.yajiRectU.anchoredPosition = this.yajiPosU;
        this.yajiRectD.anchoredPosition = this.yajiPosD;
    }

    private void Init(){
        // The panel starts invisible; CoIn later raises alpha to 1.
        this.canvasGrp.alpha = 0;

        this.selected  = false;
        this.canceled  = false;
        this.reselect  = false;
        this.databroken= false;
        
        // The current said type is stored and forced to 0 while the backlog is open; Exit restores
        // the stored value.
        this.oldSaidType = QualalinGame.Instance.lucy.GetSaidType();
        QualalinGame.Instance.lucy.SetSaidType(0);

        // Exactly two help bars are expected: the first shows unless IsOmake(true), the second
        // shows otherwise, and buttonHelp points at whichever one is active.
        if(this.buttonHelps.Count == 2 && this.buttonHelps[0] != null && this.buttonHelps[1] != null){
            this.buttonHelps[0].gameObject.SetActive(!Adv2Engine.IsOmake(true));
            this.buttonHelps[1].gameObject.SetActive(!this.buttonHelps[0].gameObject.activeSelf);
            this.buttonHelp = (this.buttonHelps[0].gameObject.activeSelf) ? this.buttonHelps[0] : this.buttonHelps[1];
        }
    }

    public IEnumerator CoStart(System.Action cancelCallback){
        this.Init();
        this.gameObject.SetActive(true);

        this.cancelCallback = cancelCallback;
        
        Joycon.enabled = false;
        // The previous Joycon.ValidName is stored so that Exit can restore it when no cancel
        // callback was supplied.
        this.restoreValueName = Joycon.ValidName;

        TouchRejecter.Instance.Touch(false);
        while(!this.started)yield return null;

        //初期化
        int iIndex = this.engine.Backlog.DataIndex + 1;
        if(iIndex >= this.engine.Backlog.DataCount){
            iIndex = 0;
        }
        // logWindows is indexed up to DataMax-1, so the content needs at least DataMax window
        // children.
        for(int i=0;i<Adv2BacklogBase.DataMax;i++){
            if(i < this.engine.Backlog.DataCount){
                // The last flag is false only for the newest entry; windows beyond DataCount are
                // cleared and hidden.
                this.logWindows[i].SetData(i,iIndex,this.engine.Backlog.Datas[iIndex],((i != this.engine.Backlog.DataCount-1)?true:false));
                this.logWindows[i].gameObject.SetActive(true);
                if(++iIndex >= Adv2BacklogBase.DataMax){
                    iIndex = 0;
                }
            } else {
                this.logWindows[i].SetData(i,-1,null,false);
                this.logWindows[i].gameObject.SetActive(false);
            }
        }
        yield return null;

        // Opens scrolled to the bottom, on the newest entry, which also sets selectIndex and the
        // arrow visibility.
        this.scrollRect.verticalNormalizedPosition = this._InputScrollBottom();
        yield return this.CoIn();

        // The loop repeats only when CoRun sets reselect. A cancel or a confirmed jump leaves
        // reselect false and ends the loop.
        do{
            Joycon.ValidName = Adv2UiBacklogBase.JOYCON_NAME;
            Joycon.enabled = true;
            TouchRejecter.Instance.Touch(true);

            this.selected   = false;
            this.canceled   = false;
            this.reselect   = false;
            this.databroken = false;
            //入力待ち
            yield return this.CoSelect();

            Joycon.ValidName = "";
            Joycon.enabled = false;
            yield return this.CoRun();
        }while(reselect);
    }

    private IEnumerator CoIn(){
        this.canvasGrp.gameObject.SetActive(true);
        yield return StaticLib.CoAlphaIn(0.25f,(x)=>{this.canvasGrp.alpha = x;});
    }

    private IEnumerator CoSelect(){
        while(!this.selected){
            Joycon.InputName = Adv2UiBacklogBase.JOYCON_NAME;

            var helpType = (this.buttonHelp == null) ? ButtonHelp.Type.None : this.buttonHelp.GetHelpTypeAndRightClicked();
            if (helpType == ButtonHelp.Type.None && Input.GetMouseButton(0)){
                this.buttonHelp?.ClearClicked();
            }else if (helpType == ButtonHelp.Type.None &&  Input.GetMouseButtonUp(0)){
                // Maps the scroll position to an entry when the mouse is released: top (1.0) is
                // entry 0 and bottom (0.0) is the newest. For example, with 5 entries and a
                // position of 0.5, round(0.5*4) gives entry 2.
                int index = (int)System.Math.Round((1.0f-this.scrollRect.verticalNormalizedPosition) * (this.engine.Backlog.DataCount-1), System.MidpointRounding.AwayFromZero);
                this.OnClickedInputSelect(index, true);
                this.buttonHelp?.ClearClicked();
            }else if (Joycon.Button.GetTrigger(0,Joycon.Flag.L) || helpType == ButtonHelp.Type.Temp2) {
                this._InputVoice();
            }else if (!Adv2Engine.IsOmake(true) && (Joycon.Button.GetTrigger(0,Joycon.Flag.A) || helpType == ButtonHelp.Type.Apply)){
                this._InputJump();
            }else if (Joycon.Button.GetTrigger(0,Joycon.Flag.B) || helpType == ButtonHelp.Type.Back){
                this._InputCanceled();
            }else if (Joycon.Button.GetTrigger(0,Joycon.Flag.Down) || (int)helpType == 0){
                this._InputScrollPos(+1);
            }else if (Joycon.Button.GetTrigger(0,Joycon.Flag.Up) || helpType == ButtonHelp.Type.Rsv0){
                this._InputScrollPos(-1);
            } else if (this.engine.Backlog.DataCount > 1 && (Joycon.Button.GetDirect(0,Joycon.Flag.HAT_U) && Joycon.Button.GetSequence(0,Joycon.Flag.HAT_U))){
                this._InputSelect(-1);
            } else if (this.engine.Backlog.DataCount > 1 && (Joycon.Button.GetDirect(0,Joycon.Flag.HAT_D) && Joycon.Button.GetSequence(0,Joycon.Flag.HAT_D))){
                this._InputSelect(+1);
            }

            // A snap lerps from the position captured at selection time to the target over
            // 0.13333334 seconds, then sets the target exactly so no lerp remainder is left.
            if(this.isSnap){
                this.snapTime += Time.deltaTime;
                if(this.snapTime >= 0.13333334f){
                    this.isSnap = false;
                    this.snapTime = 0;
                    this.scrollRect.verticalNormalizedPosition = this.tgtNormalizedPosition;
                } else if(this.tgtNormalizedPosition != this.nowNormalizedPosition){
                    this.scrollRect.verticalNormalizedPosition = Mathf.Lerp(this.nowNormalizedPosition,this.tgtNormalizedPosition,this.snapTime/0.13333334f);
                }
            }
            yield return null;
        }
    }

    protected virtual IEnumerator CoRun(){
        if(this.canceled){
            yield return this.CoOut();
        } else {
            string dialog_name = "";
            // A broken snapshot gets a single-button notice, and both of its callbacks return to
            // selection; otherwise a yes/no confirmation is shown.
            PrjDialog.Msg message = this.databroken ? PrjDialog.Msg.AdvLogDataBroken : PrjDialog.Msg.AdvLogLoad;
            bool yesno = !this.databroken;
            if(yesno){
                // Only the first callback passed clears reselect, which leads to the load; the
                // other two send the player back to selection.
                yield return CmnDialog.CoShown((string x)=>{ dialog_name = x;},message,CmnDialog.ButtonType.YesNo,
                    ()=>{
                        this.reselect = false;
                    },
                    ()=>{
                        this.reselect = true;
                    },
                    ()=>{
                        this.reselect = true;
                    }
                );
            } else {
                yield return CmnDialog.CoShown((string x)=>{ dialog_name = x;},message,CmnDialog.ButtonType.Ok,
                    ()=>{
                        this.reselect = true;
                    },
                    ()=>{
                        this.reselect = true;
                    }
                );
            }
            while(CmnDialog.IsBusy(dialog_name))yield return null;

            if(!this.reselect){
                // Started as an independent coroutine, because CoStart's loop ends here once
                // reselect is false.
                StartCoroutine(this.CoDataLoad());
            }
        }
    }

    protected virtual IEnumerator CoOut(){
        yield return StaticLib.CoAlphaOut(0.25f,(x)=>{this.canvasGrp.alpha = x;});
        this.Exit();
    }

    protected virtual void Exit(){
        // With a callback, restoring input is left to the caller; without one, Joycon is
        // re-enabled under the stored name.
        if(this.cancelCallback != null ){
            this.cancelCallback();
        } else {
            Joycon.enabled = true;
            Joycon.ValidName = this.restoreValueName;
        }
        QualalinGame.Instance.lucy.SetSaidType(this.oldSaidType);
        
        this.gameObject.SetActive(false);
    }

    private IEnumerator CoDataLoad(){
        SoundUtil.StopAll();
        yield return Fade.Instance.CoBlackOut(0.50f);
        // A new entry holding the current state is recorded first. The chosen slot was already
        // copied into gbalBytes by ExistData in _InputJump, so even if this write overwrites that
        // slot in a full ring, LoadData still decodes the chosen snapshot.
        this.engine.Backlog.SetData("巻き戻し");
        this.engine.Backlog.LoadData(this.logWindows[this.selectIndex].DataIndex);
        QualalinGame.Instance.LoadPostprocess();
        Process.Instance.Transit(Process.Mode.Quick);
    }

    //入力-キャンセル
    protected virtual void _InputCanceled(){
        SoundUtil.AdvStopAll();
        this.selected = true;
        this.canceled = true;
        SoundUtil.Sse.Play("SSE_002");
    }

    //入力-ボイス再生
    protected virtual void _InputVoice(int iIndex = -1){
        // A non-negative index from a mouse click replaces the selection; the default -1 uses the
        // current selectIndex.
        if(iIndex > -1){
            this.selectIndex = iIndex;
        }
        this.logWindows[this.selectIndex].VoicePlay();
    }

    //入力-ジャンプ
    protected virtual void _InputJump(int iIndex = -1){
        if(Adv2Engine.IsOmake(false)){
            return;
        }
        
        if(iIndex > -1){
            this.selectIndex = iIndex;
        }
        int iDataIndex = this.logWindows[this.selectIndex].DataIndex;
        // Three outcomes: a valid, decodable slot that passes CheckJump ends selection for a load,
        // and an in-range slot that fails to decode ends selection as broken. An out-of-range
        // index, or a slot that decodes but fails CheckJump, plays the error sound and keeps the
        // panel in selection.
        if(-1 < iDataIndex && iDataIndex < this.engine.Backlog.DataCount){
            if(this.engine.Backlog.ExistData(this.logWindows[this.selectIndex].DataIndex)){
                if(this.logWindows[this.selectIndex].CheckJump()){
                    this.selected   = true;
                    this.canceled   = false;
                    this.databroken = false;
                    SoundUtil.Sse.Play("SSE_000");
                    return;
                }
            } else {
                this.selected   = true;
                this.canceled   = false;
                this.databroken = true;
                SoundUtil.Sse.Play("SSE_003");
                return;
            }
        }
        SoundUtil.Sse.Play("SSE_003");
    }

    /// <summary>
    /// Selects entry 0 and returns the normalized position 1.0 (top). Only the down arrow shows,
    /// and only when there is more than one entry.
    /// </summary>
    private float _InputScrollTop(){
        this.selectIndex = 0;
        if(this.engine.Backlog.DataCount > 1){
            this.yajiRectU.gameObject.SetActive(false);
            this.yajiRectD.gameObject.SetActive(true);
        } else {
            this.yajiRectU.gameObject.SetActive(false);
            this.yajiRectD.gameObject.SetActive(false);
        }
        return 1.0f;
    }

    /// <summary>
    /// Selects the newest entry and returns 0.0 (bottom); with 0 entries selectIndex becomes -1.
    /// </summary>
    private float _InputScrollBottom(){
        this.selectIndex = this.engine.Backlog.DataCount-1;
        if(this.engine.Backlog.DataCount > 1){
            this.yajiRectU.gameObject.SetActive(true);
            this.yajiRectD.gameObject.SetActive(false);
        } else {
            this.yajiRectU.gameObject.SetActive(false);
            this.yajiRectD.gameObject.SetActive(false);
        }
        return 0.0F;
    }

    //入力-ログ位置
    protected virtual void _InputScrollPos(int iDir){
        // A positive direction jumps straight to the top and a negative one to the bottom; the
        // sound plays only if the selection actually changed.
        int iWork = this.selectIndex;
        if (iDir > 0){
            this.scrollRect.verticalNormalizedPosition = this._InputScrollTop();
        }else if(iDir < 0){
            this.scrollRect.verticalNormalizedPosition = this._InputScrollBottom();
        }
        if(iWork != this.selectIndex){
            SoundUtil.Sse.Play("SSE_004");
        }
    }

    //入力-ログ選択
    protected virtual void _InputSelect(int iNewIndx,int iOldIndx,bool bMouse,bool bMoved=false){
        this.selectIndex = iNewIndx;
        // Indexes past either end are clamped by the top/bottom helpers. A keyboard or pad press
        // that stays on the same end returns early, without a sound or a snap.
        if (this.selectIndex <= 0){
            this.tgtNormalizedPosition = this._InputScrollTop();
            if(!bMouse && iOldIndx == this.selectIndex){
                return;
            }
        }else if(this.selectIndex >= this.engine.Backlog.DataCount-1){
            this.tgtNormalizedPosition = this._InputScrollBottom();
            if(!bMouse && iOldIndx == this.selectIndex){
                return;
            }
        }else{
            // The middle branch needs 0 < selectIndex < DataCount-1, so DataCount is at least 3
            // and the divisor is never zero. For example, with 5 entries and index 1, the target
            // is 3/4 = 0.75.
            this.tgtNormalizedPosition = (float)(this.engine.Backlog.DataCount-1-this.selectIndex)/(float)(this.engine.Backlog.DataCount-1);
            this.yajiRectU.gameObject.SetActive(true);
            this.yajiRectD.gameObject.SetActive(true);
        }
        if(iOldIndx != this.selectIndex){
            SoundUtil.Sse.Play("SSE_004");
        }
        // Wheel scrolling passes bMoved true: the view has already moved, so no snap is started
        // and only the selection follows it.
        if(!bMoved){
            this.isSnap = true;
            this.snapTime = 0;
            this.nowNormalizedPosition = this.scrollRect.verticalNormalizedPosition;
        }
    }
    protected virtual void _InputSelect(int iDir){
        this._InputSelect(this.selectIndex + iDir,this.selectIndex,false);
    }

    //クリック-ログ選択
    public virtual void OnClickedInputSelect(int iIndex,bool bMouse){
        this._InputSelect(iIndex,this.selectIndex,bMouse);
    }

    //マウス-ログ台詞選択
    public virtual void OnClickedJump(int iIndex){
        this._InputJump(iIndex);
    }

    public virtual void OnClickedVois(int iIndex){
        this._InputVoice(iIndex);
    }

    //スクロールコールバック
    public virtual void OnValueChanged(Vector2 vector){
        // Reacts only to the mouse wheel, and only while the view is neither dragged nor snapping,
        // so the snap's own position changes do not feed back.
        if(!this.scrollRect.IsDrag && !this.isSnap && Joycon.Mouse.GetScrollDeltaY() != 0){
            // Inverse of the snap target. For example, with 5 entries and a position of 0.25, 4 -
            // round(1.0) gives entry 3.
            int iNewIndx = this.engine.Backlog.DataCount-1-Mathf.RoundToInt(this.scrollRect.verticalNormalizedPosition * (this.engine.Backlog.DataCount-1));
            this._InputSelect(iNewIndx,this.selectIndex,false,true);
        }
        this.wheelStat = -1;
    }

    public virtual bool IsInputWheel(){
        // The wheel counts as input only while the view is strictly between its ends, within 1e-6
        // of either end, and the wheel delta is non-zero.
        if(this.scrollRect.verticalNormalizedPosition <= 1.0E-6f || this.scrollRect.verticalNormalizedPosition >= (1.0f-1.0E-6f)){
            return(false);
        }
        if(Joycon.Mouse.GetScrollDeltaY() == 0){
            return(false);
        }
        return(true);
    }
}
}
