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
using Xunit;

namespace Qualalin.Tests.SaveData
{
    /// <summary>The manager-scene objects the save, option and data jobs reach, wired as the scene wires them.</summary>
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
                var lib = Make<QualalinLib>("QualalinLib", typeof(AddCont));
                lib.adxcs = Child<Adxcs>(lib, "Adxcs");
                lib.adxcs.atomSource = new List<CriAtomSource>();
                foreach (var s in Enum.GetNames(typeof(AdxcsPlayer.SourceType))) lib.adxcs.atomSource.Add(Child<CriAtomSource>(lib.adxcs, s));
                lib.crifs = Child<Crifs>(lib, "Crifs");
                lib.mwsfd = Child<Mwsfd>(lib, "Mwsfd");

                var game = Make<QualalinGame>("QualalinGame");
                game.switchNativeCall = game.gameObject.AddComponent<SwitchNativeCall>();

                var fade = Make<Fade>("Fade", typeof(Canvas));
                Set(fade, "fadeImg", Child<FadeAlphaImage>(fade, "FadeImage"));
                var touch = Make<TouchRejecter>("TouchRejecter", typeof(Canvas));
                Set(touch, "transPanel", Child<Image>(touch, "TransPanel"));
                Set(touch, "transPanelWWW", Child<Image>(touch, "TransPanelWWW"));
                var exit = Make<ExitConfirmManager>("ExitConfirmManager");
                Set(exit, "exitDialogBg", Child<Image>(exit, "ExitDialogBg").gameObject);

                var dialog = Make<CmnDialog>("CmnDialog");
                dialog.canvasObjs = new[] { Child<Canvas>(dialog, "Overlay").gameObject, Child<Canvas>(dialog, "Camera").gameObject };
                dialog.dialogObj = DialogPrefab();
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

        static GameObject DialogPrefab() { return Qualalin.Start.Scenes.DialogPrefab<DialogBase>(); }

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

        public static T Make<T>(string name, params Type[] more) where T : Component
        {
            var types = new List<Type>(more) { typeof(T) };
            return new GameObject(name, types.ToArray()).GetComponent<T>();
        }
        public static T Child<T>(Component parent, string name, params Type[] more) where T : Component
        {
            var c = Make<T>(name, more);
            c.transform.SetParent(parent.transform, false);
            return c;
        }
        public static GameObject Node(string name, GameObject parent, params Type[] types)
        {
            var go = new GameObject(name, types);
            go.transform.SetParent(parent.transform, false);
            return go;
        }
        static FieldInfo Field(object target, string field)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }
        public static void Set(object target, string field, object value) { Field(target, field).SetValue(target, value); }
        public static object Get(object target, string field) { return Field(target, field).GetValue(target); }
    }
}
