/*
 * Builds the game data tables in memory, ships them as registered asset bundles under the
 * streaming assets path and has the game load them with CoLoadGameData, then checks lookups
 * through UsrDef and the app data tables. A second test fills name tables directly and checks how
 * UsrDef parses names, numbers and misses, for tables and for the idCHR enum. The last test loads
 * a Main scene holding a LangChrName with text, word and image entries and checks how Change and
 * GetWord follow the language mode and the player's name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Qualalin.AssetBundles;
using Qualalin.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Qualalin.Tests.SaveData
{
    public class GameDataTests : HostTest
    {
        /// <summary>
        /// Parented without keeping world position, so each table travels inside the app object's
        /// bundle.
        /// </summary>
        static T Table<T>(GameObject app, string name) where T : Component
        {
            var t = UnityHost.NewPrefab(name, typeof(T)).GetComponent<T>();
            t.transform.SetParent(app.transform, false);
            return t;
        }

        /// <summary>Writes a bundle file into the streaming assets and registers what it holds.</summary>
        static void Ship(string name, params UnityEngine.Object[] assets)
        {
            string path = Application.streamingAssetsPath + AssetBundleManager.BUNDLE_PATH + name;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The file's bytes are just its name and a new GUID, distinct per file; what the
            // bundle holds comes from the registration.
            var bytes = Encoding.ASCII.GetBytes(name + " " + Guid.NewGuid());
            File.WriteAllBytes(path, bytes);
            UnityHost.RegisterAssetBundle(name, bytes, assets);
        }

        [Fact]
        public void GameDataBundleLoadsAndItsTablesAnswerLookups()
        {
            var game = Rig.Boot();
            // Rows are (table, name, value): SC's S_CT01_0 is 42, BGM_03 is 3, GF_LOVE_01 is 10.
            var data = Rig.Rows(UnityHost.NewPrefab("QualalinGameData", typeof(QualalinGameData)).GetComponent<QualalinGameData>(),
                ("sc", "S_CT01_0", 42), ("bgm", "BGM_03", 3), ("gf", "GF_LOVE_01", 10));
            var app = UnityHost.NewPrefab("AppGameData", typeof(AppGameData)).GetComponent<AppGameData>();
            app.statusCid = Table<AppGameDataStatusCid>(app.gameObject, "StatusCid");
            // KON at index 0 and HIJ at 1, so GetIdx(HIJ) gives 1 and the absent OKI gives -1.
            Rig.Set(app.statusCid, "datas", new List<PrjAssign.idCHR> { PrjAssign.idCHR.KON, PrjAssign.idCHR.HIJ });
            app.scLbl = Table<AppGameDataScLbl>(app.gameObject, "ScLbl");
            var lbl = new AppGameDataScLbl.Data { script = "S_CT01_0" };
            lbl.labels.AddRange(new[] { "START", "L_02" });
            Rig.Set(app.scLbl, "datas", new List<AppGameDataScLbl.Data> { lbl });
            app.bkDate = Table<AppGameDataBkDate>(app.gameObject, "BkDate");
            Rig.Set(app.bkDate, "datas", new List<AppGameDataBkDate.Data> { new AppGameDataBkDate.Data("BG_012", Lucy.BkDate.Nig) });
            Ship("data/qualalin.unity3d", data.gameObject, app.gameObject);
            // advslash ships with no assets; the manifest lists both bundles with no dependencies.
            Ship("data/advslash.unity3d");
            Ship("masterdata", UnityHost.NewAssetBundleManifest(new Dictionary<string, string[]> {
                ["data/qualalin.unity3d"] = new string[0], ["data/advslash.unity3d"] = new string[0] }));
            Rig.Make<AssetBundleManager>("AssetBundleManager");
            var process = Rig.Make<Process>("Process");
            process.enabled = false;

            Rig.Run(game.CoLoadGameData());
            // The game holds a loaded copy, not the prefab built here.
            Assert.NotSame(data, game.gamedata);
            Assert.Equal(42, UsrDef.IntParse("SC", "S_CT01_0"));
            Assert.True(UsrDef.EnumIsDefine("BGM", 3) && UsrDef.EnumIsDefine("BGM", "BGM_03"));
            Assert.False(UsrDef.EnumIsDefine("BGM", "BGM_04"));
            Assert.Single(UsrDef.GetEnums("GF"));
            Assert.Equal(1, game.appGameData.statusCid.GetIdx(PrjAssign.idCHR.HIJ));
            Assert.Equal(-1, game.appGameData.statusCid.GetIdx(PrjAssign.idCHR.OKI));
            // GetId(2), one past the two listed characters, gives BEG.
            Assert.Equal(PrjAssign.idCHR.BEG, game.appGameData.statusCid.GetId(2));
            // The query SCR_L_02 matches the stored L_02 at index 1.
            Assert.Equal(1, game.appGameData.scLbl.GetLabelIndex("S_CT01_0", "SCR_L_02"));
            // A script with no row gives -1 even for a label another script holds.
            Assert.Equal(-1, game.appGameData.scLbl.GetLabelIndex("S_CT02_0", "START"));
            // A background without a row falls back to Day.
            Assert.Equal((Lucy.BkDate.Nig, Lucy.BkDate.Day), (game.appGameData.bkDate.GetBkDate("BG_012"), game.appGameData.bkDate.GetBkDate("BG_013")));

            // a story save looks its script up in the same table; talk saves keep no script
            game.gbal.adv2.scriptInf.scriptName = "S_CT01_0";
            // In story mode the script name is looked up in SC, giving 42.
            game.gbal.SavePreprocess();
            Assert.Equal(42, game.gbal.note.scrptIndex);
            Process.thisMode = Process.Mode.Talk;
            game.gbal.SavePreprocess();
            Assert.Equal(-1, game.gbal.note.scrptIndex);
            // thisMode is static, so it is put back to Max for later tests.
            Process.thisMode = Process.Mode.Max;
        }

        [Fact]
        public void UsrDefParsesNamesNumbersAndNones()
        {
            // With a duplicate name the first row, 42, wins; the ID row with an empty name is not
            // defined even for its number 9.
            Rig.Data(Rig.Boot(), ("sc", "S_CT01_0", 42), ("sc", "S_CT01_0", 43), ("id", "", 9));
            Assert.True(UsrDef.EnumTryParse("SC", "S_CT01_0", out int first) && first == 42);
            // An empty name fails and sets the out value to -1.
            Assert.False(UsrDef.EnumTryParse("SC", "", out int none));
            Assert.Equal(-1, none);
            // A numeric string parses as its number, even one that is no row.
            Assert.True(UsrDef.EnumTryParse("SC", "-1", out int minus) && minus == -1);
            Assert.False(UsrDef.EnumIsDefine("ID", 9));
            // An unknown table gives -1.
            Assert.Equal(-1, UsrDef.IntParse("XX", "S_CT01_0"));
            // The string overload gives "SC_NON" for a miss, and that value itself counts as not
            // defined.
            Assert.False(UsrDef.EnumTryParse("SC", "S_XX", out string name));
            Assert.Equal("SC_NON", name);
            Assert.False(UsrDef.EnumIsDefine("SC", UsrDef.SC_NON));

            // Names parse ignoring case, so "kon" gives KON; NON parses as no character, and its
            // defined check is false.
            Assert.True(UsrDef.EnumTryParse("kon", out PrjAssign.idCHR chr) && chr == PrjAssign.idCHR.KON);
            Assert.False(UsrDef.EnumTryParse("NON", out chr));
            Assert.Equal(-1, UsrDef.IntParse<PrjAssign.idCHR>("nobody"));
            Assert.False(UsrDef.IntTryParse<PrjAssign.idCHR>("NON", out int non) || non != -1);
            Assert.Equal("KON", UsrDef.StrParse<PrjAssign.idCHR>((int)PrjAssign.idCHR.KON));
            Assert.False(UsrDef.EnumIsDefine(PrjAssign.idCHR.NON));
        }

        [Fact]
        public void LanguageSwitchesTextsWordsImagesAndPutsThePlayersNameIn()
        {
            var game = Rig.Boot();
            // Fonts, sprites, texts and words share one index per mode: 0 Jp, 1 En, 2 Tw.
            var fonts = new[] { new Font(), new Font(), new Font() };
            var sprites = new List<Sprite>();
            for (int i = 0; i < 3; i++) sprites.Add(Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero));
            LangChrName lang = null;
            Text text = null;
            Image image = null;
            // The scene builder runs on load and hands its objects out through the captured
            // locals.
            UnityHost.RegisterScene("Main", () =>
            {
                var process = Rig.Make<Process>("Process");
                process.enabled = false;
                process.fonts = Rig.Child<PrjFonts>(process, "Fonts");
                Rig.Set(process.fonts, "fonts", new List<Font>(fonts));
                lang = Rig.Make<LangChrName>("Language");
                text = Rig.Child<Text>(lang, "Title");
                image = Rig.Child<Image>(lang, "Logo");
                var t = new LanguageBase.DataText(text);
                t.texts.AddRange(new[] { "設定", "Settings", "設定(繁)" });
                var w = new LanguageBase.DataWord { ui = "閉じる" };
                w.words.AddRange(new[] { "閉じる", "Close", "關閉" });
                var im = new LanguageBase.DataImage { ui = image };
                im.sprts.AddRange(sprites);
                Rig.Set(lang, "dataTexts", new List<LanguageBase.DataText> { t });
                Rig.Set(lang, "dataWords", new List<LanguageBase.DataWord> { w });
                Rig.Set(lang, "dataImages", new List<LanguageBase.DataImage> { im });
            });
            UnityHost.LoadNow("Main", UnityEngine.SceneManagement.LoadSceneMode.Additive);

            game.penv.options.LanguageMode = Language.Mode.En;
            // With no argument, Change uses the mode held in the options.
            lang.Change();
            Assert.Equal(("Settings", fonts[1], sprites[1]), (text.text, text.font, image.sprite));
            // A word is found by its ui key or by index; an unknown key comes back as itself and
            // an index past the list gives "".
            Assert.Equal(("Close", "Close", "未知", ""), (lang.GetWord("閉じる"), lang.GetWord(0), lang.GetWord("未知"), lang.GetWord(1)));
            // With no player name set, the 主人公 key gives a fixed English name.
            Assert.Equal("Suzuka Sakuraba", lang.GetWord("主人公"));
            lang.Change(Language.Mode.Tw);
            Assert.Equal(("設定(繁)", fonts[2], sprites[2], "關閉"), (text.text, text.font, image.sprite, lang.GetWord("閉じる", Language.Mode.Tw)));
            text.text = "x";
            // Changing again to the same mode leaves a hand-edited text alone, so nothing is
            // reapplied.
            lang.Change(Language.Mode.Tw);
            Assert.Equal("x", text.text);

            game.rdev.lname = "山田"; game.rdev.fname = "花子";
            game.penv.options.LanguageMode = Language.Mode.Jp;
            // GetWord follows the options mode with no Change: Jp joins last and first names with
            // no space, En puts the first name, a space, then the last.
            Assert.Equal(("山田花子", "閉じる"), (lang.GetWord("主人公"), lang.GetWord("閉じる")));
            game.penv.options.LanguageMode = Language.Mode.En;
            Assert.Equal("花子 山田", lang.GetWord("主人公"));
        }
    }
}
