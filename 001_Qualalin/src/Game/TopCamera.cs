/*
 * Scene-wide singleton camera component that declares no members of its own.
 */
using Qualalin.Lib;
using Qualalin.Util;
using UnityEngine;

namespace Qualalin.Game
{
    public class TopCamera : SingletonMonoBehaviour<TopCamera>
    {

    }
}
