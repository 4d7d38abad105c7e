/*
 * Uses the base test category behavior unchanged and adds no members.
 */
using UnityEngine;
using UnityEngine.UI;
using Qualalin.Game;
using static Qualalin.Game.Process;
using Qualalin.Lib;

namespace Qualalin.Test {
	public class TestCategoryEvent : TestCategoryBase {
    }
}
