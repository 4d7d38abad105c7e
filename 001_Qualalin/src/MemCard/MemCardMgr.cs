/*
 * Adds the detail panel and arrow animations to the base save/load manager. Finishing the mode
 * resets the panel to its no-data view, and each page arrow click runs the base paging before
 * playing that arrow's animation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Qualalin.Common;
using Qualalin.Game;

namespace Qualalin.MemCard
{
  public class MemCardMgr : MemCardMgrBase
  {
    //以下、リンクレ用に作った変数
    [SerializeField]
    [UnityEngine.Header("Renka")]
    public MemCardDataDetail dataDetail;

    [SerializeField]
    private ArrowAnim leftArrowAnim;

    [SerializeField]
    private ArrowAnim rightArrowAnim;

    protected override System.Collections.IEnumerator ModeFin()
    {
      dataDetail.InitData(true);

      return base.ModeFin();
    }

    //!< 左矢印が押された
    public override void OnClickPageArrowL()
    {
      base.OnClickPageArrowL();
      leftArrowAnim.Play();
    }

    //!< 右矢印が押された
    public override void OnClickPageArrowR()
    {
      base.OnClickPageArrowR();
      rightArrowAnim.Play();
    }
  }
}
