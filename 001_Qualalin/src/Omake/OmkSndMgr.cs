/*
 * Adds no members to OmakeSoundMgrBase, so all of its behaviour is inherited.
 */
using UnityEngine;
using Qualalin.Game;

namespace Qualalin.Omake
{
    public class OmkSndMgr : OmakeSoundMgrBase
    {
    }
}
