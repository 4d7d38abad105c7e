/*
 * Exposes a read-only static IsActive flag, which keeps its default false because nothing here
 * assigns it.
 */
using UnityEngine;

namespace Qualalin.Lib
{
  public class SaveLoadPS4Dialog
  {
    private static bool isActive;

    public static bool IsActive => SaveLoadPS4Dialog.isActive;
  }
}
