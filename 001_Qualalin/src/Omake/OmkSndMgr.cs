using UnityEngine;
using Qualalin.Game;
using Qualalin.Sound;
using Qualalin.Save;

namespace Qualalin.Omake
{
    /// <summary>
    /// Sound extras screen; all behavior comes from OmakeSoundMgrBase.
    /// </summary>
    public class OmkSndMgr : OmakeSoundMgrBase
    {
    }
}
