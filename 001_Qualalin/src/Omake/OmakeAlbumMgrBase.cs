/*
 * Runs the album screen of the extras mode on top of the base page and item selection.
 * CheckHaveItem keeps only the BG or EG entries whose unlock flags are set. ModeRun is a per-frame
 * state machine driven by runtype. Choosing an enabled item fades into an image view through lucy,
 * or plays a movie through albMovie. In the image view, input steps through the item's images or
 * through enabled items on the page, and ModeRun loads the result. The input handlers set runtype,
 * and ModeRun acts on it and moves it on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Qualalin.Common;
using Qualalin.Game;
using Qualalin.Lib;
using static Qualalin.Lib.Joycon;
using Qualalin.Util;
using VrInput = Qualalin.Lib.Joycon.Button;

namespace Qualalin.Omake
{
  public class OmakeAlbumMgrBase : OmakeMgrBase
  {
    //-------------------------------------------------------
    protected enum RunType
    {
      Select = 0,
      ToView,
      EgView,
      EgChng,
      ToSelect,
      MvPlay,
    }
    /// <summary>
    /// selectMinor indexes the images of the chosen item and selectMinorMax counts them.
    /// selectEnableMax counts the enabled items on the current page.
    /// </summary>
    [SerializeField][Header("Album")] protected RunType runtype;
    [SerializeField] protected int selectMinor;
    [SerializeField] protected int selectMinorMax;
    [SerializeField] protected int selectEnableMax;

    [SerializeField] protected GameObject touchRejectObj;
    [SerializeField] protected bool viewHelp;

    [SerializeField] protected OmkAlbMovie albMovie;
    [SerializeField] protected ButtonHelp viewButtonHelp;

    //-------------------------------------------------------
    protected override void Init()
    {
      // The fields are reset before base.Init runs. The button help is fetched only after lucy has
      // been initialized.
      this.runtype = RunType.Select;
      this.selectMinor = 0;
      this.selectMinorMax = 0;
      this.selectEnableMax = 0;
      this.touchRejectObj.SetActive(false);
      this.viewHelp = true;
      this.albMovie.gameObject.SetActive(false);
      base.Init();
      QualalinGame.Instance.lucy.Initialize(false);
      this.viewButtonHelp = QualalinGame.Instance.lucy.BgAlbumGetButtonHelp();
    }
    /// <summary>
    /// Each entry whose two-character prefix is BG or EG goes through UsrDef.EnumTryParse, and it
    /// is kept only if the resulting number's flag is set in graphbg or grapheg. Kept entries stay
    /// in their original order, so selectMinor walks only unlocked images. Entries with any other
    /// prefix are skipped, and enable stays false when nothing is kept.
    /// </summary>
    protected override OmakeData.OmakeDataHave CheckHaveItem(OmakeData.OmakeDataItem item)
    {
      OmakeData.OmakeDataHave ret = new OmakeData.OmakeDataHave();
      for(int cnt=0,max=item.datas.Count; cnt<max; cnt++) {
        int num;
        switch (item.datas[cnt].Substring(0, 2)) {
          case "BG":
            if (UsrDef.EnumTryParse("BG", item.datas[cnt], out num)) {
              if (QualalinGame.Instance.penv.graphbg.Get(num)) {
                ret.datas.Add(item.datas[cnt]);
                ret.enable = true;
              }
            }
            break;
          case "EG":
            if (UsrDef.EnumTryParse("EG", item.datas[cnt], out num)) {
              if (QualalinGame.Instance.penv.grapheg.Get(num)) {
                ret.datas.Add(item.datas[cnt]);
                ret.enable = true;
              }
            }
            break;
          default:
            break;
        }
      }
      return ret;
    }
    //-------------------------------------------------------
    protected override IEnumerator ModeRun()
    {
      // The loop runs each frame until inputUpdate turns false. Each transition state runs its
      // steps once and then sets the next state.
      this.runmode = "run";
      this.inputUpdate = true;
      while (this.inputUpdate) {
        switch (this.runtype) {

          // Touch input stays off for the whole fade and is turned back on once EgView is set. The
          // first load passes 0.001 to CoLucyChange instead of its 0.25 default, while the screen
          // is black.
          case RunType.ToView:
            TouchRejecter.Instance.Touch(false);
            yield return Fade.Instance.CoBlackOut();
            QualalinGame.Instance.lucy.BgAlbumOnEnable();
            QualalinGame.Instance.lucy.BgAlbumHelpSetActive(this.viewHelp);
            // One frame passes after the album background is enabled and before the image load
            // starts.
            yield return null;
            yield return this.CoLucyChange(0.001f);
            yield return Fade.Instance.CoBlackIn();
            this.runtype = RunType.EgView;
            TouchRejecter.Instance.Touch(true);
            touchRejectObj.SetActive(true);
            break;
          case RunType.EgView:
            yield return null;
            break;
          // EgChng is set by the image and item step methods. It reloads the image for the current
          // selectItem and selectMinor, then returns to EgView.
          case RunType.EgChng:
            TouchRejecter.Instance.Touch(false);
            yield return this.CoLucyChange();
            this.runtype = RunType.EgView;
            TouchRejecter.Instance.Touch(true);
            break;

          // This undoes ToView while the screen is black: it clears the BACK image, hides the help
          // and deactivates touchRejectObj before returning to Select.
          case RunType.ToSelect:
            TouchRejecter.Instance.Touch(false);
            yield return Fade.Instance.CoBlackOut();
            QualalinGame.Instance.lucy.ChangeNone(Lucy.Type.BACK);
            QualalinGame.Instance.lucy.BgAlbumHelpSetActive(false);
            this.touchRejectObj.SetActive(false);
            yield return Fade.Instance.CoBlackIn();
            TouchRejecter.Instance.Touch(true);
            this.runtype = RunType.Select;
            break;

          // The first kept entry of the selected item is passed to albMovie.CoPlay as the movie
          // name. BGM named by bgmName restarts after the movie and before the fade back in.
          case RunType.MvPlay:
            TouchRejecter.Instance.Touch(false);
            yield return Fade.Instance.CoBlackOut();
            SoundUtil.Bgm.Stop(false);
            this.albMovie.gameObject.SetActive(true);
            yield return null;
            yield return this.albMovie.CoPlay(this.havePages[this.selectPage].haves[this.selectItem].datas[0], 1027u);
            this.albMovie.gameObject.SetActive(false);
            yield return null;
            SoundUtil.Bgm.Play(this.bgmName);
            yield return Fade.Instance.CoBlackIn();
            TouchRejecter.Instance.Touch(true);
            this.runtype = RunType.Select;
            break;

          default:
            yield return null;
            break;
        }
      }
      // Album background teardown happens only after the loop ends and before ModeFot.
      QualalinGame.Instance.lucy.BgAlbumOnDisable();
      yield return this.ModeFot();
    }
    //-------------------------------------------------------
    protected override void ModeExt()
    {
      // lucy is reinitialized with true, unlike the false used in Init, before the base exit runs.
      QualalinGame.Instance.lucy.CacheClear();
      QualalinGame.Instance.lucy.Initialize(true);
      base.ModeExt();
    }
    //-------------------------------------------------------
    protected virtual void SetSelectMinorMax()
    {
      // This is called whenever the item changes, so the view restarts at the item's first image.
      // For example, three unlocked EG entries give selectMinorMax 3 and selectMinor 0.
      this.selectMinor = 0;
      this.selectMinorMax = this.havePages[this.selectPage].haves[this.selectItem].datas.Count;
    }
    protected override void SetSelecItemMax()
    {
      base.SetSelecItemMax();
      // Item stepping in EgView is offered only when this count is above 1.
      this.selectEnableMax = 0;
      for (int cnt = 0, max = this.havePages[this.selectPage].haves.Count; cnt < max; cnt++) {
        if (this.havePages[this.selectPage].haves[cnt].enable) {
          this.selectEnableMax++;
        }
      }
    }
    protected override void SetSelecPageMax()
    {
      base.SetSelecPageMax();
    }
    protected override bool InputUpdate()
    {
      // Only Select uses the base input handling. Every other state returns false, including
      // EgView after its own handler runs.
      switch (this.runtype) {
        case RunType.EgView:
          EgViewInputUpdate();
          break;
        case RunType.Select:
          return base.InputUpdate();
      }
      return false;
    }
    protected override bool DataSelectOk()
    {
      switch (this.runtype) {
        case RunType.Select:
          // A disabled item plays SSE_003 and is refused without a change of state.
          if (!this.havePages[this.selectPage].haves[this.selectItem].enable) {
            SoundUtil.Sse.Play("SSE_003");
            return false;
          }
          TouchRejecter.Instance.Touch(false);
          // The prefix of the first kept entry chooses the path: BG or EG opens the image view,
          // and anything else is played as a movie.
          var key = this.havePages[this.selectPage].haves[this.selectItem].datas[0].Substring(0,2);
          runtype = key == "BG" || key == "EG" ? RunType.ToView : RunType.MvPlay;
          SoundUtil.Sse.Play("SSE_000");
          SetSelectMinorMax();
          return base.DataSelectOk();
      }
      return false;
    }
    protected virtual IEnumerator CoLucyChange(float fFadeSpd = 0.25f)
    {
      // The help for stepping between images is shown only when the item has more than one image.
      QualalinGame.Instance.lucy.BgAlbumHelpSetActiveMinor(selectMinorMax > 1);
      // datas[selectMinor] is loaded as the BACK image, then faded in at fFadeSpd.
      yield return QualalinGame.Instance.lucy.CoLoad(Lucy.Type.BACK, havePages[selectPage].haves[selectItem].datas[selectMinor]);
      yield return QualalinGame.Instance.lucy.CoFade(fFadeSpd);
    }
    protected virtual void EgViewInputUpdate()
    {
      // When viewButtonHelp is null, type stays None.
      ButtonHelp.Type type = viewButtonHelp == null ? ButtonHelp.Type.None : viewButtonHelp.GetHelpTypeAndRightClicked();
      bool mouseClick = false;
      bool wheelDown = false;
      bool wheelUp = false;
      // The mouse is read only when VrInput.IsInput(0) is false and no help button was clicked. A
      // left click counts only for items with several images, and the wheel is read only when no
      // click was taken.
      if (!VrInput.IsInput(0) && type == ButtonHelp.Type.None) {
        if (selectMinorMax > 1) {
          mouseClick = Mouse.IsLeftClick();
        }
        if (!mouseClick) {
          int scrollDelta = Mouse.GetScrollDeltaY();
          if (scrollDelta < 0) {
            wheelDown = true;
          }
          else if (scrollDelta > 0) {
            wheelUp = true;
          }
        }
      }
      // The checks run in priority order and each handled action returns, so a frame performs at
      // most one action.
      if (VrInput.GetTrigger(0, 2u) || type == ButtonHelp.Type.Back) {
        runtype = RunType.ToSelect;
        SoundUtil.Sse.Play("SSE_002");
        return;
      }
      if (VrInput.GetTrigger(0, 4u) || type == ButtonHelp.Type.Apply ||  Mouse.IsWheelClick()) {
        viewHelp = !viewHelp;
        SoundUtil.Sse.Play(viewHelp ? "SSE_000" : "SSE_002");
        QualalinGame.Instance.lucy.BgAlbumHelpSetActive(viewHelp);
        return;
      }
      // One else-if chain is used: GetDirect picks at most one direction, then GetSequence decides
      // whether that direction steps this frame. A direction picked by GetDirect whose sequence
      // check fails blocks the later directions.
      if (selectMinorMax > 1 && VrInput.GetDirect(0, 8u)) {
        if (VrInput.GetSequence(0, 8u)) {
          EgViewSetSelectMinor(-1);
          return;
        }
      }
      else if (selectMinorMax > 1 && (VrInput.GetDirect(0, 1u) || mouseClick)) {
        if (VrInput.GetSequence(0, 1u) || mouseClick) {
          EgViewSetSelectMinor(+1);
          return;
        }
      }
      else if (selectEnableMax > 1 && (VrInput.GetDirect(0, 64u) || wheelUp)) {
        if (VrInput.GetSequence(0, 64u) || wheelUp) {
          EgViewSetSelectItem(-1);
          return;
        }
      }
      else if (selectEnableMax > 1 && (VrInput.GetDirect(0, 128u) || wheelDown)) {
        if (VrInput.GetSequence(0, 128u) || wheelDown) {
          EgViewSetSelectItem(+1);
          return;
        }
      }
    }
    protected virtual void EgViewSetSelectItem(int iDir)
    {
      // This steps in iDir with wraparound until an enabled item is found. The loop ends because
      // the current item is enabled, at worst wrapping back to it. For example, with selectItemMax
      // 5, selectItem 4 and iDir +1, a disabled item 0 is skipped and the result is 1.
      int select = selectItem;
      do {
        select += iDir;
        if (select >= selectItemMax) {
          select = 0;
        }
        else if (select < 0) {
          select = selectItemMax - 1;
        }
      }while(!havePages[selectPage].haves[select].enable);
      runtype = RunType.EgChng;
      SoundUtil.Sse.Play("SSE_004");
      // SetSelectMinorMax resets the image index for the new item, and EgChng makes ModeRun load
      // its image.
      SetSelectItem(select, true);
      SetSelectMinorMax();
    }
    protected virtual void EgViewSetSelectMinor(int iDir)
    {
      // The index wraps within 0 to selectMinorMax-1. For example, with selectMinorMax 3 and
      // selectMinor 0, iDir -1 gives -1, which wraps to 2.
      selectMinor += iDir;
      if (selectMinor >= selectMinorMax) {
        selectMinor = 0;
      }
      else if (selectMinor < 0) {
        selectMinor = selectMinorMax - 1;
      }
      runtype = RunType.EgChng;
      SoundUtil.Sse.Play("SSE_004");
    }
  }
}
