using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Qualalin.AssetBundles;
using Qualalin.Game;
using Qualalin.Lib;
using Qualalin.Util;
using UnityEngine;
using Xunit;
using static Qualalin.Tests.TitleScreens.ScreenWorld;
using static Qualalin.Tests.Platform.PlatformRig;

namespace Qualalin.Tests.Platform
{
    /// <summary>
    /// Asset bundles by name with their dependencies, tagged by mode and unloaded by mode, name or type;
    /// the add-on content lookups. Bundles here are the host's registered ones: Unity's own bundle format (and scene
    /// bundles) cannot be read without Unity.
    /// </summary>
    public class BundleTests : HostTest
    {
        static AssetBundleManager Abm { get { return AssetBundleManager.Instance; } }

        /// <summary>A bundle file under StreamingAssets/PC/AssetBundles/ holding prefabs of these names.</summary>
        static void Bundle(string name, params string[] prefabs)
        {
            var bytes = Encoding.ASCII.GetBytes(name + " " + Guid.NewGuid());
            string path = Application.streamingAssetsPath + AssetBundleManager.BUNDLE_PATH + name;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, bytes);
            var assets = Array.ConvertAll(prefabs, p => (UnityEngine.Object)UnityHost.NewPrefab(p, typeof(ManagerBase)));
            foreach (GameObject a in assets) a.GetComponent<ManagerBase>().TransitFlag = false;
            UnityHost.RegisterAssetBundle(name, bytes, assets);
        }

        /// <summary>The master manifest as AssetBundleManager's start reads it from its manifest bundle.</summary>
        static void Manifest(Dictionary<string, string[]> dependencies)
        {
            Abm.SetAssetBundleInfoList(UnityHost.NewAssetBundleManifest(dependencies), out var list);
            Set(Abm, "masterManifest", list);
        }

        static bool Loaded(string asset, string bundle) { return Abm.GetGameObject(asset, bundle) != null; }

        [Fact]
        public void TransitLoadsAManagerFromItsBundleWithItsDependenciesAndLeavingUnloadsThem()
        {
            StartWorld();
            Bundle("mgr/title.unity3d", "TitleMgr");
            Bundle("data/shared.unity3d", "Shared");
            Bundle("data/deep.unity3d", "Deep");
            Manifest(new Dictionary<string, string[]>
            {
                { "mgr/title.unity3d", new[] { "data/shared.unity3d" } },
                { "data/shared.unity3d", new[] { "data/deep.unity3d" } },
                { "data/deep.unity3d", new string[0] },
            });
            Target(Process.Mode.Option);

            Proc.Transit(Process.Mode.Title);
            Assert.True(Until(() => Process.thisMode == Process.Mode.Title && !Proc.isTransit, 300));
            var mgr = GameObject.Find("TitleMgr");
            Assert.True(mgr != null && mgr.activeSelf);
            Assert.True(Loaded("TitleMgr", "mgr/title.unity3d") && Loaded("Shared", "data/shared.unity3d"));
            Assert.True(Loaded("Deep", "data/deep.unity3d"));

            Proc.Transit(Process.Mode.Option);
            Assert.True(Until(() => Process.thisMode == Process.Mode.Option && !Proc.isTransit, 300));
            Assert.Null(GameObject.Find("TitleMgr"));
            Assert.False(Loaded("TitleMgr", "mgr/title.unity3d") || Loaded("Shared", "data/shared.unity3d") || Loaded("Deep", "data/deep.unity3d"));
        }

        [Fact]
        public void BundlesAreTaggedByModeLoadedOnceKeptWhenStationaryAndUnloadedByModeNameOrType()
        {
            StartWorld();
            Bundle("data/first.unity3d", "First");
            Bundle("data/b.unity3d", "B");
            Bundle("data/common.unity3d", "Common");
            Bundle("data/fonts.unity3d", "Fonts");
            Manifest(new Dictionary<string, string[]>
            {
                { "data/first.unity3d", new[] { "data/common.unity3d" } },
                { "data/b.unity3d", new[] { "data/common.unity3d" } },
                { "data/common.unity3d", new string[0] },
                { "data/fonts.unity3d", new string[0] },
            });
            Target(Process.Mode.Option);
            Proc.Transit(Process.Mode.Option);
            Assert.True(Until(() => Process.thisMode == Process.Mode.Option && !Proc.isTransit, 300));

            // first for Title (with common); b, named as the code names some bundles and read at once, for the running
            // mode (common is not read again); fonts stay.
            Assert.True(Run(LoadUtil.CoLoad("data/first/first.unity3d", false, true, Process.Mode.Title)));
            var common = Abm.GetGameObject("Common", "data/common.unity3d");
            Assert.True(Run(LoadUtil.CoLoad("Data/B/B.unity3d", false, false)));
            Assert.Same(common, Abm.GetGameObject("Common", "data/common.unity3d"));
            Assert.True(Run(LoadUtil.CoLoad("data/fonts/fonts.unity3d")));

            var got = new List<string>();
            Assert.True(Run(LoadUtil.CoLoadAsset<GameObject>("First", "data/first/first.unity3d", (o, n, active) => got.Add(n + ":" + (o != null ? o.name : "null")))));
            Assert.True(Run(LoadUtil.CoLoadAsset<GameObject>("Zed", "data/first/first.unity3d", (o, n, active) => got.Add(n + ":" + (o != null ? o.name : "null")))));
            Assert.True(Run(LoadUtil.CoLoadAsset<GameObject>("Z", "data/z/z.unity3d", (o, n, active) => got.Add("z"))));
            Assert.Equal(new[] { "First:First", "Zed:null" }, got);

            LoadUtil.Unload(Process.Mode.Title);
            Assert.False(Loaded("First", "data/first.unity3d") || Loaded("Common", "data/common.unity3d"));
            Assert.True(Loaded("B", "data/b.unity3d") && Loaded("Fonts", "data/fonts.unity3d"));
            LoadUtil.Unload(Process.Mode.Max);
            Assert.False(Loaded("B", "data/b.unity3d"));
            Assert.True(Loaded("Fonts", "data/fonts.unity3d"));
            LoadUtil.Unload("data/fon", AssetBundleManager.FindType.Starts);
            Assert.False(Loaded("Fonts", "data/fonts.unity3d"));

            Assert.True(Run(LoadUtil.CoLoad("data/first/first.unity3d", false, true, Process.Mode.Title)));
            LoadUtil.Unload("common.unity3d", AssetBundleManager.FindType.Ends);
            Assert.True(Loaded("First", "data/first.unity3d") && !Loaded("Common", "data/common.unity3d"));
            LoadUtil.Unload(AssetBundleManager.BundleType.None);
            Assert.False(Loaded("First", "data/first.unity3d"));
        }

        [Fact]
        public void WithNoAddOnInstalledItsLookupsFindNothingAndItsLoadsEndEmpty()
        {
            StartWorld();
            var add = AddCont.Instance;
            Assert.False(add.Exist("sound_dlc.cpk"));
            Assert.Equal("", add.GetFullPath("sound_dlc.cpk"));
            Assert.Null(add.GetManifest("data/dlc.unity3d"));

            // A bundle outside the master manifest is asked of the add-on content, which has nothing.
            Bundle("data/dlc.unity3d", "Dlc");
            Assert.True(Run(LoadUtil.CoLoad("data/dlc/dlc.unity3d")));
            Assert.False(Loaded("Dlc", "data/dlc.unity3d"));
            // Add-on archives give no path, so no bind starts.
            Assert.Null(QualalinLib.Instance.crifs.CoBindCpk(Crifs.BindType.Scripts, "scrpt_dlc", 7, true));
            Assert.Null(QualalinLib.Instance.adxcs.CoBindCpk(Adxcs.BindType.Sound, "sound_dlc", 1, true));
        }
    }
}
