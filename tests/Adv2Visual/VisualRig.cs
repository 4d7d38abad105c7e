/*
 * Builds the files and prefab wiring the Adv2 visual tests need: texture archives on disk, bust
 * look rows, fade masks, camera-effect resources, effect and caption panels, the digest panel,
 * word tables and asset bundles. Most helpers create nodes under an existing world object and push
 * private fields in by name through ScenarioWorld.Set, so each name must match a field of the
 * game's component. Build writes the textures and sounds before it builds the world, then fills in
 * the masks and look tables. The other helpers take that world, or one of its components, and add
 * to it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Qualalin.Game;
using Qualalin.Tests.Adv2;
using UnityEngine;

namespace Qualalin.Tests.Adv2Visual
{
    /// <summary>Texture CPKs, look rows, fade masks, camera-effect resources and other prefab parts, as the game's data and prefabs give them.</summary>
    static class VisualRig
    {
        /// <summary>Writes StreamingAssets/1920x1080/&lt;cpk&gt;.cpk: each entry Alpha8 pixels then the 80-byte TexInfo trailer.</summary>
        public static void WriteTextures(string cpk, params (string name, int w, int h)[] textures) { WriteTextures(cpk, false, textures); }

        /// <summary>As above; with scroll, the trailer's scroll flag fits each image to the 1920x1080 view.</summary>
        public static void WriteTextures(string cpk, bool scroll, params (string name, int w, int h)[] textures)
        {
            string dir = Path.Combine(Application.streamingAssetsPath, "1920x1080");
            Directory.CreateDirectory(dir);
            // The .cpk file is a zip archive with one entry per texture, each entry named by its
            // texture.
            using (var zip = ZipFile.Open(Path.Combine(dir, cpk + ".cpk"), ZipArchiveMode.Create))
                foreach (var (name, w, h) in textures)
                {
                    // Each entry is w*h zero bytes of Alpha8 pixels followed by an 80-byte trailer
                    // whose unset bytes stay zero. The trailer holds the width at offset 0, height
                    // at 4, pixel byte count at 8, format id at 12 and scroll flag at 64. For
                    // BG_001 at 4x2 the entry is 88 bytes: width 4 at byte 8, height 2 at 12,
                    // count 8 at 16, format at 20 and scroll at 72.
                    var bytes = new byte[w * h + 80];
                    BitConverter.GetBytes(w).CopyTo(bytes, w * h);
                    BitConverter.GetBytes(h).CopyTo(bytes, w * h + 4);
                    BitConverter.GetBytes(w * h).CopyTo(bytes, w * h + 8);
                    BitConverter.GetBytes((int)TextureFormat.Alpha8).CopyTo(bytes, w * h + 12);
                    BitConverter.GetBytes(scroll ? 1 : 0).CopyTo(bytes, w * h + 64);
                    using (var s = zip.CreateEntry(name).Open()) s.Write(bytes, 0, bytes.Length);
                }
        }

        /// <summary>The usual textures, then the world; bust looks BU_KON_DEF_00NML → BU_001 and BU_KON_DEF_01SMI → BU_002 of character 3.</summary>
        public static ScenarioWorld Build()
        {
            WriteTextures("texbg", ("BG_001", 4, 2), ("BG_002", 8, 2), ("BG_092_A0", 4, 2));
            WriteTextures("texbu", ("BU_001", 4, 4), ("BU_002", 6, 4));
            // Only texeg is written with the scroll flag, and its one image is 16x2160; every
            // other archive holds small unscrolled images.
            WriteTextures("texeg", true, ("EG_TALL", 16, 2160));
            WriteTextures("texmg", ("MG_A", 2, 2), ("MG_B", 2, 2), ("MG_C", 2, 2));
            ScenarioWorld.WriteSounds(300, "NSE_SLASH", "SSE_014", "NAK_0001_0012");
            var w = ScenarioWorld.Build().Rows("BU", "BU_KON_DEF_00NML", "BU_KON_DEF_01SMI").Rows("ID", "ID_0", "ID_1", "ID_2", "ID_KON");
            // Index 0 stays null and every other MaskTexture value gets its own 4x4 texture. The
            // list's length therefore equals the enum's value count, so it can be indexed by mask
            // value.
            var masks = new List<Texture> { null };
            for (int i = 1; i < Enum.GetValues(typeof(Qualalin.Util.Fade.MaskTexture)).Length; i++) masks.Add(new Texture2D(4, 4));
            ScenarioWorld.Set(Qualalin.Util.Fade.Instance, "maskTexLst", masks);
            var data = w.Game.gamedata;
            data.bu_look = new List<PatiPaku.Look> { Look(0, "BU_001"), Look(1, "BU_002") };
            data.bu_same = new List<PatiPaku.Same> { new PatiPaku.Same(3, "KON"), new PatiPaku.Same(3, "KON") };
            return w;
        }

        static PatiPaku.Look Look(int file, string name)
        {
            // Every look shares the same fixed parameters; only the file index and the name
            // differ.
            return new PatiPaku.Look(file, name, 4, 4, 0, 0, 0, 1, 1, 0, 0, 1, 0, 0, 2, 1, 1, 0, 0, 1, 0);
        }

        /// <summary>Runs a coroutine on the host object to its end.</summary>
        public static bool Run(MonoBehaviour host, IEnumerator routine, int maxFrames = 600)
        {
            // Wrap yields the routine as a nested coroutine, which Unity runs to its end before
            // Wrap resumes, and then sets done. RunUntil pumps frames until done is set and
            // returns false if maxFrames pass first.
            bool done = false;
            host.StartCoroutine(Wrap(routine, () => done = true));
            return UnityHost.RunUntil(() => done, maxFrames);
        }

        static IEnumerator Wrap(IEnumerator routine, Action end)
        {
            yield return routine;
            end();
        }

        /// <summary>The CameraPlayResources prefab: a shader per ShaderList name and the effect textures.</summary>
        public static void CameraResources(CameraPlaySystem sys)
        {
            var res = new GameObject("CameraPlayResources").AddComponent<CameraPlayResources>();
            res.transform.SetParent(sys.transform, false);
            // Shaders follow ShaderList's name order, so the array can be indexed by enum value;
            // each name is looked up under the CameraPlay/ prefix.
            res.shaders = Enum.GetNames(typeof(ShaderList)).Select(n => Shader.Find("CameraPlay/" + n)).ToArray();
            res.texBloodHit = Tex(7);
            res.texBulletHole = Tex(2);
            res.texRainDrop = Tex(2);
            // These five slots all share one 4x4 texture instance.
            res.texFlyVision = res.texGlitch2 = res.texGlitch3 = res.texNoise = res.texShockWave = new Texture2D(4, 4);
            ScenarioWorld.Set(sys, "resources", res);
            sys.Initialize();
        }

        static Texture2D[] Tex(int n) { return Enumerable.Range(0, n).Select(_ => new Texture2D(4, 4)).ToArray(); }

        /// <summary>A script of (function, arguments) lines, in the world's script form; XMESS lines show their argument.</summary>
        public static string Script(params (string function, string[] args)[] lines)
        {
            // Each XMESS line passes its position i to Mess with an empty second argument. Every
            // other line becomes a command, with null args replaced by an empty array.
            return ScenarioWorld.Script(lines.Select((l, i) => l.function == "XMESS"
                ? ScenarioWorld.Mess(i, "", l.args[0]) : ScenarioWorld.Cmd(l.function, l.args ?? new string[0])).ToArray());
        }

        /// <summary>The Adv2 prefab's effect list up to FUCHI (rain and fog particles, the rim panel), set up as its Awake does.</summary>
        public static Qualalin.Adv2.Adv2EffFuchi Effects(ScenarioWorld w)
        {
            var effect = w.Engine.Effect;
            var rain = Particles<Qualalin.Adv2.Adv2EffRain>(effect, "Rain");
            var kiri = Particles<Qualalin.Adv2.Adv2EffKiri>(effect, "Kiri");
            var fuchi = ScenarioWorld.Node("Fuchi", effect.gameObject).AddComponent<Qualalin.Adv2.Adv2EffFuchi>();
            var panel = ScenarioWorld.Node("Panel", fuchi.gameObject, typeof(CanvasGroup), typeof(UnityEngine.UI.Image));
            ScenarioWorld.Set(fuchi, "canvasGrp", panel.GetComponent<CanvasGroup>());
            ScenarioWorld.Set(fuchi, "Image", panel.GetComponent<UnityEngine.UI.Image>());
            // Rain, fog and rim go into effLists in that order, and Init is called only once the
            // list is set.
            effect.effLists = new List<Qualalin.Adv2.Adv2EffBase> { rain, kiri, fuchi };
            effect.Init();
            return fuchi;
        }

        static T Particles<T>(Component parent, string name) where T : Qualalin.Adv2.Adv2EffBase
        {
            var eff = ScenarioWorld.Node(name, parent.gameObject).AddComponent<T>();
            // Each particle effect gets a child Particle node carrying a ParticleSystem and a
            // Renderer. The renderer gets a material on the Particles/Standard Unlit shader, and
            // both components are handed to the effect's private fields.
            var ps = ScenarioWorld.Node("Particle", eff.gameObject, typeof(ParticleSystem), typeof(Renderer));
            ps.GetComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Particles/Standard Unlit"));
            ScenarioWorld.Set(eff, "particle", ps.GetComponent<ParticleSystem>());
            ScenarioWorld.Set(eff, "particleRenderer", ps.GetComponent<Renderer>());
            return eff;
        }

        /// <summary>Ships the bundle files with what each holds and puts them in the AssetBundleManager's master manifest.</summary>
        public static void Bundles(params (string name, UnityEngine.Object[] assets)[] bundles)
        {
            var manifest = new Dictionary<string, string[]>();
            foreach (var (name, assets) in bundles)
            {
                Ship(name, assets);
                // Every bundle is listed with no dependencies. Each call builds a new master
                // manifest from only the bundles it names.
                manifest[name] = new string[0];
            }
            var abm = Qualalin.AssetBundles.AssetBundleManager.Instance;
            abm.SetAssetBundleInfoList(UnityHost.NewAssetBundleManifest(manifest), out var master);
            ScenarioWorld.Set(abm, "masterManifest", master);
            // An existing loaded list is kept; a new one is created only when none exists.
            if (abm.loadedAssetBundles == null) abm.loadedAssetBundles = new List<string>();
        }

        static void Ship(string name, params UnityEngine.Object[] assets)
        {
            string path = Application.streamingAssetsPath + Qualalin.AssetBundles.AssetBundleManager.BUNDLE_PATH + name;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Each file holds the bundle name plus a fresh Guid, so every shipped file has
            // distinct bytes. Those same bytes are registered with UnityHost together with the
            // assets.
            var bytes = System.Text.Encoding.ASCII.GetBytes(name + " " + Guid.NewGuid());
            File.WriteAllBytes(path, bytes);
            UnityHost.RegisterAssetBundle(name, bytes, assets);
        }

        /// <summary>The game's word tables: each table's words i, in Jp/En/Tw, are "name i" with the language's tag.</summary>
        public static Languages Languages(ScenarioWorld w, int count, params string[] tables)
        {
            var langs = ScenarioWorld.Node("Languages", w.Game.gameObject).AddComponent<Languages>();
            foreach (var table in tables)
            {
                var lang = ScenarioWorld.Node(table, langs.gameObject).AddComponent<Language>();
                var words = new List<LanguageBase.DataWord>();
                for (int i = 0; i < count; i++)
                {
                    // For table chapter and count 3 the words are chapter0 to chapter2. Each word
                    // lists the plain form first, then an (en) form and a (tw) form.
                    var word = new LanguageBase.DataWord { ui = table + i };
                    word.words.AddRange(new[] { table + i, table + i + "(en)", table + i + "(tw)" });
                    words.Add(word);
                }
                ScenarioWorld.Set(lang, "dataWords", words);
                // The table name must equal a public field of Languages, because GetField returns
                // null for any other name and SetValue then throws.
                typeof(Languages).GetField(table).SetValue(langs, lang);
            }
            return w.Game.languages = langs;
        }

        /// <summary>A caption panel of the Adv2 prefab (XPlace, XCmnt, XCera): canvas group, sliding rect and text,
        /// listed in the manager's on-objects.</summary>
        public static T Caption<T>(ScenarioWorld w, string name) where T : Qualalin.Adv2.Adv2UiXCmdBase
        {
            var go = ScenarioWorld.Node(name, w.Mgr.gameObject, typeof(CanvasGroup), typeof(RectTransform));
            // The panel starts inactive and is appended to the manager's onObjs list, which is
            // read through reflection.
            go.SetActive(false);
            var text = ScenarioWorld.Node("Text", go, typeof(UnityEngine.UI.Text)).GetComponent<UnityEngine.UI.Text>();
            var ui = go.AddComponent<T>();
            ScenarioWorld.Set(ui, "cvsGroup", go.GetComponent<CanvasGroup>());
            ScenarioWorld.Set(ui, "strText", text);
            // Only XPlace-type panels get the 400x80 size and the rectTransform field.
            if (ui is Qualalin.Adv2.Adv2UiXPlaceBase)
            {
                ((RectTransform)go.transform).sizeDelta = new Vector2(400, 80);
                ScenarioWorld.Set(ui, "rectTransform", (RectTransform)go.transform);
            }
            ((List<GameObject>)ScenarioWorld.Get(w.Mgr, "onObjs")).Add(go);
            return ui;
        }

        /// <summary>The Adv2 prefab's digest panel: a 600-wide sliding rect holding a scroll view of three line windows
        /// with their cursor slots, and the window icons; handed to the manager as uiDigest.</summary>
        public static Qualalin.Adv2.Adv2UiDigest Digest(ScenarioWorld w)
        {
            var go = ScenarioWorld.Node("Digest", w.Mgr.gameObject, typeof(RectTransform), typeof(CanvasGroup));
            ((RectTransform)go.transform).sizeDelta = new Vector2(600, 400);
            var dg = go.AddComponent<Qualalin.Adv2.Adv2UiDigest>();
            var current = ScenarioWorld.Node("Current", go);
            current.SetActive(false);
            var scroll = ScenarioWorld.Node("Scroll", current, typeof(RectTransform), typeof(UnityEngine.UI.ScrollRect)).GetComponent<UnityEngine.UI.ScrollRect>();
            scroll.content = ScenarioWorld.Node("Content", scroll.gameObject, typeof(RectTransform)).GetComponent<RectTransform>();
            // Current starts inactive. Each of the three line windows gets its own canvas group,
            // text and back-reference to the digest, plus a matching cursor slot under Current, so
            // uiWindows and uiCursorWindowObjs line up by index.
            var windows = new List<Qualalin.Adv2.Adv2UiDigestWindow>();
            var slots = new List<GameObject>();
            for (int i = 0; i < 3; i++)
            {
                var wgo = ScenarioWorld.Node("Line" + i, scroll.content.gameObject, typeof(CanvasGroup));
                var win = wgo.AddComponent<Qualalin.Adv2.Adv2UiDigestWindow>();
                ScenarioWorld.Set(win, "canvasGrp", wgo.GetComponent<CanvasGroup>());
                ScenarioWorld.Set(win, "text", ScenarioWorld.Node("Text", wgo, typeof(UnityEngine.UI.Text)).GetComponent<UnityEngine.UI.Text>());
                ScenarioWorld.Set(win, "digestBase", dg);
                windows.Add(win);
                slots.Add(ScenarioWorld.Node("CursorSlot" + i, current));
            }
            ScenarioWorld.Set(dg, "canvasGrp", go.GetComponent<CanvasGroup>());
            ScenarioWorld.Set(dg, "currentObject", current);
            ScenarioWorld.Set(dg, "rectTransform", (RectTransform)go.transform);
            ScenarioWorld.Set(dg, "scrollRect", scroll);
            ScenarioWorld.Set(dg, "uiWindows", windows);
            ScenarioWorld.Set(dg, "cursorDefaultParentObj", ScenarioWorld.Node("CursorHome", current));
            ScenarioWorld.Set(dg, "cursorObj", ScenarioWorld.Node("Cursor", current));
            ScenarioWorld.Set(dg, "uiCursorWindowObjs", slots);
            // Each icon is its own node, named after the field it fills.
            foreach (var icon in new[] { "nextIcon", "autoIcon", "skipIcon", "dictIcon" })
                ScenarioWorld.Set(dg, icon, ScenarioWorld.Node(icon, go, typeof(Qualalin.Adv2.Adv2UiCursorIconBase)).GetComponent<Qualalin.Adv2.Adv2UiCursorIconBase>());
            w.Mgr.uiDigest = dg;
            return dg;
        }

        /// <summary>The "ChapIntro" prefab of data/advchapintro.unity3d: a canvas with the title text.</summary>
        public static GameObject ChapIntroPrefab()
        {
            var intro = UnityHost.NewPrefab("ChapIntro", typeof(Canvas), typeof(Animator), typeof(Qualalin.Util.BundleAnimaChapIntro));
            var title = UnityHost.NewPrefab("Title", typeof(UnityEngine.UI.Text));
            // Title is parented under the card, so GetComponentInChildren on the card finds its
            // text, which is how the chapter-card test reads it.
            title.transform.SetParent(intro.transform, false);
            var anima = intro.GetComponent<Qualalin.Util.BundleAnimaChapIntro>();
            ScenarioWorld.Set(anima, "animator", intro.GetComponent<Animator>());
            ScenarioWorld.Set(anima, "title", title.GetComponent<UnityEngine.UI.Text>());
            ScenarioWorld.Set(anima, "canvas", intro.GetComponent<Canvas>());
            return intro;
        }
}
}
