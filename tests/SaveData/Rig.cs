using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Qualalin.Common;
using Qualalin.Game;
using Qualalin.Lib;
using Qualalin.Switch;
using Qualalin.Util;
using Qualalin.Start;
using Xunit;

namespace Qualalin.Tests.SaveData
{
    /// <summary>The manager-scene objects the save, option and data tests reach, wired as the scene wires them.</summary>
    static class Rig
    {
        public static StringWriter Log;

        /// <summary>QualalinLib (Adxcs, Crifs, Mwsfd), QualalinGame, Fade, TouchRejecter, ExitConfirmManager, CmnDialog, built as one
        /// scene (wired before they wake); with story, also what a loaded story slot is handed back to. Runs until the game has started.</summary>
        public static QualalinGame Boot(bool story = false)
        {
            UnityEngine.Debug.output = Log = new StringWriter();
            Application.logMessageReceived += (m, stack, t) => { if (t == LogType.Exception) Log.WriteLine(stack); };
            UnityHost.RegisterScene("ManagerScene", () =>
            {
                Scenes.Library();
                var game = Make<QualalinGame>("QualalinGame");
                Scenes.SaveSizes(game);
                game.switchNativeCall = game.gameObject.AddComponent<SwitchNativeCall>();
                Scenes.Overlays();
                Scenes.Dialogs<DialogBase>();
                if (!story) return;

                Make<Process>("Process").enabled = false;
                Make<Qualalin.Adv2.Adv2Engine>("Adv2Engine").enabled = false;
                var menu = Make<MainMenu>("MainMenu");
                var ui = Child<MainMenuUi>(menu, "MainMenuUi");
                Set(ui, "uiBackObj", Child<Image>(ui, "UiBack").gameObject);
                Set(ui, "uiObj", Child<Image>(ui, "Ui").gameObject);
                Set(menu, "uiObj", Child<Image>(menu, "Ui").gameObject);
                Set(menu, "mainMenuUi", ui);
                game.lucy = Make<Lucy>("Lucy");
            });
            UnityHost.LoadNow("ManagerScene");
            Assert.True(UnityHost.RunUntil(() => QualalinGame.Instance.Started, 600), Log.ToString());
            Data(QualalinGame.Instance);
            return QualalinGame.Instance;
        }

        /// <summary>Runs a coroutine on the game object through the host's frame loop until it ends; frame runs before each frame.</summary>
        public static void Run(IEnumerator routine, Action frame = null, int maxFrames = 3000)
        {
            bool done = false;
            QualalinGame.Instance.StartCoroutine(Wrap(routine, () => done = true));
            Assert.True(UnityHost.RunUntil(() => { if (!done) frame?.Invoke(); return done; }, maxFrames), Log.ToString());
        }
        static IEnumerator Wrap(IEnumerator routine, Action end) { yield return routine; end(); }

        /// <summary>The game-data tables as the data bundle brings them, with the rows a test gives (list, key, value).</summary>
        public static QualalinGameData Data(QualalinGame game, params (string list, string key, int value)[] rows)
        {
            return game.gamedata = Rows(game.gameObject.AddComponent<QualalinGameData>(), rows);
        }
        public static QualalinGameData Rows(QualalinGameData data, params (string list, string key, int value)[] rows)
        {
            foreach (var f in typeof(QualalinGameData).GetFields())
                if (f.FieldType == typeof(List<UsrDef.Enums>)) f.SetValue(data, new List<UsrDef.Enums>());
            foreach (var r in rows) ((List<UsrDef.Enums>)typeof(QualalinGameData).GetField(r.list).GetValue(data)).Add(new UsrDef.Enums(r.key, r.value));
            return data;
        }

        /// <summary>Texts of the dialogs now open.</summary>
        public static List<string> Dialogs()
        {
            var list = new List<string>();
            foreach (var d in CmnDialog.Instance.GetComponentsInChildren<DialogBase>())
                list.Add(((GameObject)Get(d, "msgObj")).GetComponentInChildren<Text>().text);
            return list;
        }

        public static T Make<T>(string name, params Type[] more) where T : Component { return Scenes.Make<T>(name, more); }
        public static T Child<T>(Component parent, string name, params Type[] more) where T : Component { return Scenes.Child<T>(parent, name, more); }
        public static GameObject Node(string name, GameObject parent, params Type[] types) { return Scenes.Node(name, parent, types); }
        public static void Set(object target, string field, object value) { Scenes.Set(target, field, value); }
        public static object Get(object target, string field) { return Scenes.Get<object>(target, field); }
    }
}
