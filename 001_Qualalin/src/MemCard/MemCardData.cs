/*
 * Extends the save/load data list so that each selection and each redraw also fills the shared
 * detail panel on the manager. DataSelect maps the list position to a note index, and on the auto
 * and quick pages it reorders entries as a ring around the stored save index. DrawUpdate uses the
 * slot number carried by the selected item instead.
 */
using UnityEngine;
using Qualalin.Game;
using Qualalin.Switch;

namespace Qualalin.MemCard
{
  public class MemCardData : MemCardDataBase
  {
    [SerializeField]
    [UnityEngine.Header("Renka")]
    private MemCardMgr mgr;

    public override bool DataSelect(int iPos, MemCardMgrBase.Mode eMode)
    {
      if (base.DataSelect(iPos, eMode))
      {
        // Default index: the page's enum value times the items per page, plus the position on the
        // page.
        int pos = (int)mgr.pageTab.selectPage * dataItem.Count + selectPos;
        int pagePos;

        switch (mgr.pageTab.selectPage)
        {
          case MemCardMgrBase.Page.Auto:
          case MemCardMgrBase.Page.Quick:
            {
              int index = (mgr.pageTab.selectPage == MemCardMgrBase.Page.Auto)
                ? SingletonMonoBehaviour<QualalinGame>.Instance.ndat.playenv.autoSaveIndex
                : SingletonMonoBehaviour<QualalinGame>.Instance.ndat.playenv.quickSaveIndex;

              // Example with 10 items and a stored index of 3: position 0 gives 3, position 5
              // gives 3-5+10=8, so positions step backwards through the ring; adding the count
              // keeps the value non-negative before the wrap.
              index = index - selectPos + dataItem.Count;
              if (index >= dataItem.Count)
              {
                index -= dataItem.Count;
              }
              pos = (int)mgr.pageTab.selectPage * dataItem.Count + index;
              // The panel label shows the on-page position rather than the ring index.
              pagePos = selectPos;
            }
            break;

          default:
            pagePos = pos;
            break;
        }

        mgr.dataDetail.SetData(pagePos, SingletonMonoBehaviour<QualalinGame>.Instance.ndat.note[pos]);
        return true;
      }

      return false;
    }

    public override bool DrawUpdate(MemCardMgrBase.Page ePage, MemCardMgrBase.Mode eMode)
    {
      if (base.DrawUpdate(ePage, eMode))
      {
        int pos = dataItem[selectPos].SlotNo;
        mgr.dataDetail.SetData(pos, SingletonMonoBehaviour<QualalinGame>.Instance.ndat.note[pos]);
        return true;
      }

      return false;
    }

  }
}
