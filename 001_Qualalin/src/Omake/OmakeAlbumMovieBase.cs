/*
 * Plays an album movie full screen. CoPlay sizes the screen image from a trailing WxH part of the
 * movie name, then starts playback through mwsfd. It polls each frame until the completion
 * callback fires. Joycon and TouchRejecter are enabled only for the duration of playback.
 */
using System;
using System.Collections;
using Qualalin.Lib;
using Qualalin.Game;
using Qualalin.Util;
using UnityEngine;

namespace Qualalin.Omake
{
  public class OmakeAlbumMovieBase : MonoBehaviour
  {
    [SerializeField] protected GameObject movieBackImageObj;
    [SerializeField] protected GameObject movieScreenImageObj;
    [SerializeField] protected RectTransform movieScreenImageRect;
    [SerializeField] protected bool isPlaying;

    protected virtual void Awake()
    {
      this.movieBackImageObj.SetActive(false);
      this.isPlaying = false;
    }
    protected virtual void CalcImageSize(int iMovieW, int iMovieH, ref int iImgW, ref int iImgH)
    {
      // Only the height is changed for wide movies and only the width for tall ones. For example,
      // 1440x1080 gives a height of 1920*1080/1440 = 1440. A tall 720x1280 gives a width of
      // 1080*720/1280 = 607 in integer math.
      if (iMovieW > iMovieH) {
        var tmp = 1920 * iMovieH / iMovieW;
        if (tmp != 1080) {
          iImgH = tmp;
        }
      }
      else {
        iImgW = 1080 * iMovieW / iMovieH;
      }
    }
    public virtual IEnumerator CoPlay(string szMovieName, uint uiCancelBtn)
    {
      this.isPlaying = true;
      this.movieBackImageObj.SetActive(true);
      Joycon.enabled = true;
      TouchRejecter.Instance.Touch(true);

      var file = szMovieName.Split('_');
      var tmp = file[file.Length-1].Split('x');
      int x = 1920, y = 1080;
      int movieW, movieH;
      // A name without a parsable WxH suffix keeps 1920x1080.
      if (tmp.Length == 2 && int.TryParse(tmp[0], out movieW) && int.TryParse(tmp[1], out movieH)) {
        CalcImageSize(movieW, movieH, ref x, ref y);
      }
      this.movieScreenImageRect.sizeDelta = new Vector2(x, y);

      yield return null;
      var playing = true;
      QualalinLib.Instance.mwsfd.Play(szMovieName, uiCancelBtn, () => {
        playing = false;
        },this.movieScreenImageObj);
      
      // The black overlay is removed right after playback starts.
      Fade.Instance.BlackOff();
      while (playing) {
        yield return null;
      }
      // Input settings are reversed and black is put back on for the caller's fade-in.
      Joycon.enabled = false;
      TouchRejecter.Instance.Touch(false);
      Fade.Instance.BlackOn();
      this.movieBackImageObj.SetActive(false);
      this.isPlaying = false;

    }

  }
}
