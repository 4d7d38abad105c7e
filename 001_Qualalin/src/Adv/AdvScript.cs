/*
 * Holds an adventure script parsed from JSON by JsonUtility: lists of music, background and
 * character entries, labels that point at text lines, and an ordered list of messages. Each
 * Message is one command with a function name, Japanese arguments and optional English and
 * Traditional Chinese argument lists. Its getters read the language option from QualalinGame on
 * every call and fall back to the Japanese data when the localized list is empty. The static
 * GetScriptData overloads turn JSON text into a new Data, either from QualalinLib's crifs or from
 * a string the caller passes in.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

using Qualalin.Lib;
using static Qualalin.Lib.Joycon;

using Qualalin.Game;

using Qualalin.Util;
using Qualalin.Adv;


namespace Qualalin.Adv
{
    public class AdvScript : MonoBehaviour
    {
        public class Data
        {
            [Serializable]
            public class Label
            {
                public string name;  // ラベル名（アドレス）
                public int line;	// 行番号（テキストの）
            }

            [Serializable]
            public class Message
            {
                public string function;
                public List<string> argument;
                public List<string> argument_en;
                public List<string> argument_tw;
                public string name;
                public int msgidx;
                public string voice;
                public string vid;
                public string value;
                public string said;
                public List<string> dictionarys;

                /// <summary>
                /// Every string starts empty and every list is allocated, so Clear, ValueCopy and
                /// the getters can call list methods without null checks; Clear restores the same
                /// msgidx of -1.
                /// </summary>
                public Message()
                {
                    function = "";
                    argument = new List<string>();
                    argument_en = new List<string>();
                    argument_tw = new List<string>();
                    name = "";
                    msgidx = -1;
                    voice = "";
                    vid = "";
                    value = "";
                    said = "";
                    dictionarys = new List<string>();
                }

                /// <summary>
                /// Restores the constructor's values but keeps the existing list instances,
                /// emptying them rather than replacing them.
                /// </summary>
                public void Clear()
                {
                    function = "";
                    argument.Clear();
                    argument_en.Clear();
                    argument_tw.Clear();
                    name = "";
                    msgidx = -1;
                    voice = "";
                    vid = "";
                    value = "";
                    said = "";
                    dictionarys.Clear();
                }

                /// <summary>
                /// Copies list contents into this message's own lists instead of taking the
                /// source's list references, so later edits to one message's lists leave the other
                /// alone. The source must be a different message: with itself, each Clear empties
                /// the very list that AddRange then reads.
                /// </summary>
                public void ValueCopy(Message message)
                {
                    function = message.function;
                    argument.Clear();
                    argument.AddRange(message.argument);
                    argument_en.Clear();
                    argument_en.AddRange(message.argument_en);
                    argument_tw.Clear();
                    argument_tw.AddRange(message.argument_tw);
                    name = message.name;
                    msgidx = message.msgidx;
                    voice = message.voice;
                    vid = message.vid;
                    value = message.value;
                    said = message.said;
                    dictionarys.Clear();
                    dictionarys.AddRange(message.dictionarys);
                }

                /// <summary>
                /// For English or Traditional Chinese the name is the first entry of that
                /// language's list with its first character dropped, so "xAbc" gives "Abc". An
                /// empty localized list falls back to name, and any other mode takes the Japanese
                /// branch. That first entry must not be an empty string, because Substring(1) on it
                /// throws.
                /// </summary>
                public string GetName()
                {
                    switch ( QualalinGame.Instance.penv.options.LanguageMode )
                    {
                    case Language.Mode.Jp: default:
                        {
                            return name;
                        }
                    case Language.Mode.En:
                        {
                            if ( 0 < argument_en.Count ) {
                                return argument_en[0].Substring(1);
                            }
                            return name;
                        }
                    case Language.Mode.Tw:
                        {
                            if ( 0 < argument_tw.Count ) {
                                return argument_tw[0].Substring(1);
                            }
                            return name;
                        }
                    }
                }

                /// <summary>
                /// Returns every entry after index 0, which is the slot GetName reads; three
                /// entries give a two-element array and one entry gives an empty one. Callers pass
                /// only non-empty lists, since a count of zero would ask for an array of length -1.
                /// </summary>
                private string[] GetMess(List<string> szArgs)
                {
                    string[] kSrt = new string[ szArgs.Count - 1 ];
                    szArgs.CopyTo(1, kSrt, 0, kSrt.Length);
                    return kSrt;
                }

                /// <summary>
                /// The Japanese branch returns argument in full, while the localized branches skip
                /// the name slot through the private overload; each branch builds a new array.
                /// </summary>
                public string[] GetMess()
                {
                    switch ( QualalinGame.Instance.penv.options.LanguageMode )
                    {
                    case Language.Mode.Jp: default:
                        {
                            return argument.ToArray();
                        }
                    case Language.Mode.En:
                        {
                            if ( 0 < argument_en.Count ) {
                                return GetMess( argument_en );
                            }
                            return argument.ToArray();
                        }
                    case Language.Mode.Tw:
                        {
                            if ( 0 < argument_tw.Count ) {
                                return GetMess( argument_tw );
                            }
                            return argument.ToArray();
                        }
                    }
                }

                /// <summary>
                /// Indexes the chosen list directly with no offset, unlike GetMess, so index 0 of a
                /// localized list is its name entry; an index past the end of that list throws.
                /// </summary>
                public string GetArgument(int iIndex)
                {
                    switch ( QualalinGame.Instance.penv.options.LanguageMode )
                    {
                    case Language.Mode.Jp: default:
                        {
                            return argument[iIndex];
                        }
                    case Language.Mode.En:
                        {
                            if ( 0 < argument_en.Count ) {
                                return argument_en[iIndex];
                            }
                            return argument[iIndex];
                        }
                    case Language.Mode.Tw:
                        {
                            if ( 0 < argument_tw.Count ) {
                                return argument_tw[iIndex];
                            }
                            return argument[iIndex];
                        }
                    }
                }
            }

            public List<string> bgm;	// BGM指定リスト
            public List<string> bgp;	// 背景指定リスト
            public List<string> egp;	// 立ち絵指定リスト
            public List<string> cid;	// 立ち絵IDリスト
            public List<Label> label;	// ラベルリスト
            public List<Message> message;	// スクリプトデータ

            public Data()
            {
                bgm = new List<string>();
                bgp = new List<string>();
                egp = new List<string>();
                cid = new List<string>();
                label = new List<Label>();
                message = new List<Message>();
            }
        }

        /// <summary>
        /// Each call parses the JSON again and returns a new Data, so callers never share one
        /// instance through this method.
        /// </summary>
        public static Data GetScriptData()
        {
        return JsonUtility.FromJson<AdvScript.Data>( QualalinLib.Instance.crifs.scriptJson ); 
        }

        public static Data GetScriptData(string jsonStr){
        return JsonUtility.FromJson<AdvScript.Data>( jsonStr );
        }
    }
}
