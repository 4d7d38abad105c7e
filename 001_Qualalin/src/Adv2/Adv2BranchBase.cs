/*
 * Turns a branch (choice) script message into selectable items, hands them to the engine's branch
 * UI and reads the choice back afterwards. Pre parses the message and fills itemLst. Run starts
 * the UI coroutine with that list. The Selected methods then index itemLst with the UI's
 * selectedItemIndex, so they only give a meaningful answer once the Run coroutine has finished.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Qualalin.Game;
using Qualalin.Adv;
using static Qualalin.Adv2.Adv2Enum;
using Qualalin.Lib;


namespace Qualalin.Adv2
{
    public class Adv2BranchBase : Adv2ClassBase
    {
        public int BranchIndx { get { return branchIndx; } }
        public bool NowCmd { get { return nowCmd; } }
        /// <summary>
        /// One choice. text holds three texts in the order Pre builds them: the base text, the
        /// argument_en entry, then the argument_tw entry. label is the last comma field of the
        /// choice argument, and index is the choice's number counted from argument 3.
        /// </summary>
        [Serializable]
        public class SelectionItem
        {
            public List<string> text;
            public string label;
            public int index;
            public bool selected;

            public SelectionItem()
            {
                text = new List<string>();
                label = "";
                index = -1;
                selected = false;
            }
            /// <summary>
            /// Copies the text list, so changing the copy's list leaves the source item untouched.
            /// </summary>
            public SelectionItem(SelectionItem cItem)
            {
                text = new List<string>(cItem.text);
                label = cItem.label;
                index = cItem.index;
                selected = cItem.selected;
            }
            public SelectionItem(List<string> szTexts, string szLabel, int iIndex, bool bSelected)
            {
                text = new List<string>(szTexts);
                label = szLabel;
                index = iIndex;
                selected = bSelected;
            }

            /// <summary>
            /// Returns "" unless exactly three texts exist. It then indexes by the numeric value of
            /// the language mode, so mode values 0 to 2 pick the base, argument_en and argument_tw
            /// texts.
            /// </summary>
            public string GetText(Language.Mode eLangMode)
            {
                if (text == null)
                    return "";
                if (text.Count == 0)
                    return "";
                if (text.Count != 3)
                    return "";
                return text[(int)eLangMode];
            }
        }

        [SerializeField]
        protected string branchName;
        [SerializeField]
        protected int branchIndx;
        [SerializeField]
        protected List<SelectionItem> itemLst;
        [SerializeField]
        protected bool nowCmd;


        protected override void InitAwake()
        {
            itemLst = new List<SelectionItem>(5);
            nowCmd = false;
        }
        public override void Init()
        {
            engine.uiBranch.Clear();
            branchName = "";
            branchIndx = 0;
            itemLst.Clear();
            nowCmd = false;
        }
        /// <summary>
        /// Resets state, then needs at least four arguments: [0] the name, [1] the branch index,
        /// and one choice per argument from [3] on; argument[2] is not read here. Returns true, and
        /// disables Joycon, only when at least one choice was built.
        /// </summary>
        public bool Pre(AdvScript.Data.Message cMsg)
        {
            Init();
            if (cMsg.argument.Count >= 2 + 2)
            {
                branchName = cMsg.argument[0];
                // On a parse failure TryParse leaves branchIndx at 0 and no choices are added, so
                // Pre returns false.
                if (int.TryParse(cMsg.argument[1], out branchIndx))
                {
                    for (int i = 0 + 3; i < cMsg.argument.Count; i++)
                    {
                        // Each choice argument is comma separated: the first field is the shown
                        // text and the last field is the label. For example "Go left,L1" gives
                        // text "Go left" and label "L1", while a single field such as "Yes" serves
                        // as both.
                        var _params = cMsg.argument[i].Split(strs_canma, StringSplitOptions.RemoveEmptyEntries);
                        var label_index = i - (0 + 3);
                        var listStr = new List<string>();

                        listStr.Add(_params[0]);
                        // When argument_en or argument_tw has entries, it is indexed by the choice
                        // number (argument index minus 3), so it needs an entry for every choice.
                        // An empty list means the base text is reused.
                        listStr.Add((cMsg.argument_en.Count == 0) ? _params[0] : cMsg.argument_en[label_index]);
                        listStr.Add((cMsg.argument_tw.Count == 0) ? _params[0] : cMsg.argument_tw[label_index]);
                        itemLst.Add(new SelectionItem(listStr, _params[_params.Length - 1], label_index, false));
                    }
                }
            }
            if (itemLst.Count > 0)
            {
                Joycon.enabled = false;
                nowCmd = true;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns the UI coroutine without running it, so the caller must iterate it. The random
        /// flag is set first because CoStart reads it when it places items into slots.
        /// </summary>
        public IEnumerator Run(bool bRandom)
        {
            engine.uiBranch.ConfigIsRandom = bRandom;
            return engine.uiBranch.CoStart(engine.ScriptName, branchIndx, itemLst);
        }
        /// <summary>
        /// All three readers index itemLst with the UI's selectedItemIndex, which CoRun writes when
        /// a choice is confirmed.
        /// </summary>
        public string SelectedLabel()
        {
            return itemLst[engine.uiBranch.selectedItemIndex].label;
        }
        public int SelectedLblIdx()
        {
            return itemLst[engine.uiBranch.selectedItemIndex].index;
        }
        public string SelectedText(Language.Mode eLangMode)
        {
            return itemLst[engine.uiBranch.selectedItemIndex].GetText(eLangMode);
        }

        /// <summary>
        /// Separator for choice arguments; they are split with empty entries removed.
        /// </summary>
        protected char[] strs_canma = new char[] { ',' };
    }
}
