using UnityEngine;
using Qualalin.AssetBundles;
using UnityEngine.SceneManagement;
using static Qualalin.Game.Process;
using UnityEngine.Experimental.LowLevel;
using System.IO.Compression;


using Qualalin.Option;

#if LINUX_BUILD
using SFB;
#else
#endif

namespace Qualalin.Util
{
	public class ManagerSceneAutoLoader
	{
	}
}
