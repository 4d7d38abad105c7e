/*
 * Wraps trophy calls behind an instance whose registered flag starts true; each method returns at
 * once, and UnlockTrophy only reads registered without passing it on.
 */
using UnityEngine;

namespace Qualalin.Lib
{
  public class NpTrophy
  {
    public bool registered = true;

    public void Initialize()
    {
      return;
    }

    public void Polling()
    {
      return;
    }

    public void RegisterTrophyPack()
    {
     // ここにPS4のトロフィーパック登録コードが入る
      return;
    }

    public void UnlockTrophy(int iTrophyId)
    {
      // ここにPS4のトロフィー解除コードが入る
      var isRegistered = registered;
      return;
    }
  }
}
