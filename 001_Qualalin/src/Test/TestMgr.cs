/*
 * Uses the base test manager behavior unchanged and adds no members.
 */
using UnityEngine;
using Qualalin.Game;
using Qualalin.Lib;
using Qualalin.Util;

namespace Qualalin.Test {
	public class TestMgr : TestMgrBase {
    }
}
