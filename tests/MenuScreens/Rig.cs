using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Qualalin.Common;
using Qualalin.Game;
using static Qualalin.Tests.TitleScreens.ScreenWorld;

namespace Qualalin.Tests.MenuScreens
{
    /// <summary>
    /// What the save/load, manual, dictionary, talk and extras screens reach beyond the shared screen world:
    /// the main menu overlay (its dictionary and manual parts are wired by the tests that use them) and the
    /// language word tables, both as the ManagerScene holds them.
    /// </summary>
    static class Rig
    {
        public static MainMenu Menu { get; private set; }

        public static void World(System.Action<MainMenu> wireMenu = null)
        {
            TitleScreens.ScreenWorld.Boot();
            var langs = Node("Languages", QGame, typeof(Languages)).GetComponent<Languages>();
            foreach (var f in typeof(Languages).GetFields()) if (f.FieldType == typeof(Language))
                f.SetValue(langs, Fill(Node(f.Name, langs, typeof(Language)).GetComponent<Language>()));
            QGame.languages = langs;
            Menu = Make<MainMenu>("MainMenu", m =>
            {
                var ui = Node<MainMenuUi>("MainMenuUi", m);
                Set(ui, "uiBackObj", Node("UiBack", ui));
                Set(ui, "uiObj", Node("Ui", ui));
                Set(m, "uiObj", Node("Ui", m));
                Set(m, "mainMenuUi", ui);
                wireMenu?.Invoke(m);
            });
        }

        /// <summary>Words for a Language table, one row a word (the same in every language).</summary>
        public static void Words(Language lang, params string[] words)
        {
            var rows = new List<LanguageBase.DataWord>();
            foreach (var w in words) rows.Add(new LanguageBase.DataWord { ui = w, words = new List<string> { w, w, w } });
            Set(lang, "dataWords", rows);
        }

        public static ArrowAnim Arrow(Component parent, string name)
        {
            var a = Node<ArrowAnim>(name, parent);
            Set(a, "triangleRectTrns", Node<RectTransform>("Triangle", a));
            Set(a, "buttonRectTrns", Node<RectTransform>("Button", a));
            return a;
        }

        public static Text Text(Component parent, string name) { return Node<Text>(name, parent); }
        public static Image Image(Component parent, string name) { return Node<Image>(name, parent); }
    }
}
