using UnityEngine;
using UnityEngine.UI;

namespace Qualalin.Game
{
	// 連花ダイアログ
	public class RenkaDialog : DialogBase
	{
	}
}
