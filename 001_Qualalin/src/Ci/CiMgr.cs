/*
 * Declares CiMgr as a subclass of CiMgrBase that adds no members.
 */
using UnityEngine;
using Qualalin.Game;

// CI
namespace Qualalin.Ci
{
	public class CiMgr : CiMgrBase
	{
	}
}
