using UnityEngine.UI;

namespace Qualalin.Name
{
  /// <summary>
  /// 名前入力欄 (NameInputInfo が文字種と最大文字数を設定する)
  /// </summary>
  public class NameInputField : InputField
  {
  }
}
