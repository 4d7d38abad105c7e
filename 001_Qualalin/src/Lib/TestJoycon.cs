/*
 * Inspector-assigned fields: a GameObject list and a UI Text, with no behavior.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Qualalin.Lib;

namespace Qualalin.Lib
{
	public class TestJoycon : MonoBehaviour
	{
		public List<GameObject> objs;
		public Text logText;
	}
}
