/*
 * Displays one message as a coroutine with a typewriter effect. It first records script info and
 * the backlog entry. Then it chooses the normal message window or a digest window and sets up the
 * name and face windows. It appends the text one character at a time, waiting per character by
 * message speed, and stops early on skip, click or leaving command mode. Finally it shows the full
 * text, marks it read, and updates the next icon, dictionary and auto-advance time. In Replay
 * execution, or while scene skipping, only the info and backlog steps run.
 */
namespace Qualalin.Adv2
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Text;
    using UnityEngine;
    using Qualalin.Game;
    using Qualalin.Util;

    public class Adv2CmdXMESS : Adv2CmdBase
    {
        /// <summary>
        /// Holds the text typed so far, including copied tags; cleared at the start of every CoRun.
        /// </summary>
        private System.Text.StringBuilder sbmsg;
        /// <summary>
        /// Closing tags for tags still open at the current position, most recent first.
        /// </summary>
        private List<string> taglist = new List<string>();
        /// <summary>
        /// Splitting a tag on these characters puts the tag name first: "&lt;color=red&gt;" gives
        /// "color","red", and "&lt;/color&gt;" gives "color".
        /// </summary>
        private char[] tagsplit = new char[] { '<', '>', '/', '=' };

        public Adv2CmdXMESS() : base(true, Adv2CmdBase.RunType.Enumerator, Adv2CmdBase.RunType.Enumerator)
        {
            this.sbmsg = new System.Text.StringBuilder(100);
            this.taglist = new List<string>();
        }

        /// <summary>
        /// Replaces %XLNAME% and %XFNAME% with the stored last and first names.
        /// </summary>
        public static string ConvMessStr(string szStr)
        {
            szStr = szStr.Replace("%XLNAME%", SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.lname);
            szStr = szStr.Replace("%XFNAME%", SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.fname);
            return szStr;
        }

        /// <summary>
        /// The placeholders here have no percent signs, '&amp;' is removed, and the result is cut
        /// at the first full-width opening parenthesis. Example: "XLNAME（x）" becomes the last name
        /// alone, and a name starting with that parenthesis becomes "". '&amp;' is stripped after
        /// XLNAME is substituted but before XFNAME, so an '&amp;' in the last name is removed while
        /// one in the first name stays.
        /// </summary>
        public static string ConvNameStr(string szStr)
        {
            szStr = szStr.Replace("XLNAME", SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.lname);
            szStr = szStr.Replace("&", "");
            szStr = szStr.Replace("XFNAME", SingletonMonoBehaviour<QualalinGame>.Instance.gbal.note.fname);
            int index = szStr.IndexOf("（");
            if (index < 0)
            {
                return szStr;
            }
            if (index == 0)
            {
                return "";
            }
            return szStr.Substring(0, index);
        }

        /// <summary>
        /// Converts each element in place and returns the same array, so the caller's array is
        /// changed.
        /// </summary>
        public static string[] ConvMessStr(string[] szStr)
        {
            for (int i = 0; i < szStr.Length; i++)
            {
                szStr[i] = ConvMessStr(szStr[i]);
            }
            return szStr;
        }

        /// <summary>
        /// For an opening tag, inserts its closing form at the front of taglist. For a closing tag,
        /// removes the first matching entry. Example: "&lt;color=red&gt;" pushes "&lt;/color&gt;",
        /// and a later "&lt;/color&gt;" removes it.
        /// </summary>
        private void SetEndTag(string szCmd, string szTag)
        {
            string item = "</" + szTag + ">";
            if (szCmd == item)
            {
                this.taglist.Remove(item);
            }
            else
            {
                this.taglist.Insert(0, item);
            }
        }

        public override System.Collections.IEnumerator CoRun()
        {
            bool skipflg = false;
            // Auto-advance time starts at a base value and grows for each character typed below.
            base.engine.Input.MsgAutoTime = base.engine.Mgr.MsgAutoTimeBase();
            // The builder and tag list are fields reused across messages, so they are reset here.
            this.sbmsg.Length = 0;
            this.taglist.Clear();
            SingletonMonoBehaviour<QualalinGame>.Instance.gbal.adv2.scriptInf.Set(base.msg.msgidx, base.msg.function, "");
            // The result chooses the digest window and decides whether the digest advances.
            bool dgstnext = SingletonMonoBehaviour<QualalinGame>.Instance.gbal.adv2.scriptEnv.DigestEntry(base.msg.msgidx);
            base.engine.Backlog.SetData(base.msg);
            Adv2Enum.ExecType execType = base.engine.ExecType;
            // In Replay only the script info and backlog updates above take effect.
            if (execType != Adv2Enum.ExecType.Replay)
            {
                if (!base.IsSceneSkipping())
                {
                    // In digest mode the text goes to the digest UI's current window instead of
                    // the message window.
                    Adv2UiTextWindowBase messwnd = !SingletonMonoBehaviour<QualalinGame>.Instance.gbal.adv2.scriptEnv.dgstEnable ? base.engine.uiWindow.MessWindow : base.engine.Mgr.uiDigest.GetCurrentWindow(dgstnext);
                    messwnd.On();
                    if (SingletonMonoBehaviour<Fade>.Instance.IsFading)
                    {
                        yield return SingletonMonoBehaviour<Fade>.Instance.CoBlackOff(null);
                    }
                    if (SingletonMonoBehaviour<QualalinGame>.Instance.gbal.adv2.scriptEnv.dgstEnable && dgstnext)
                    {
                        // The digest advance takes 0 while message skipping and 0.5 otherwise.
                        yield return base.engine.Mgr.uiDigest.CoNext(base.engine.Input.MsgSkipFlag ? 0f : 0.5f);
                    }
                    messwnd.Text.text = "";
                    base.engine.Input.ChangeState(Adv2Input.State.CmdMess);
                    string s;
                    bool isTag;
                    string tag;
                    // Name and face windows are set up only outside digest mode.
                    if (!SingletonMonoBehaviour<QualalinGame>.Instance.gbal.adv2.scriptEnv.dgstEnable)
                    {
                        bool faceOn = false;
                        // Any name other than the two special names is shown after ConvNameStr,
                        // and the name window hides when the converted name is empty.
                        if ((base.msg.name != "主人公") && (base.msg.name != "ト書き"))
                        {
                            base.engine.uiWindow.NameWindow.Text.text = ConvNameStr(base.msg.GetName());
                            base.engine.uiWindow.NameWindow.OnFlag = base.engine.uiWindow.NameWindow.Text.text != "";
                        }
                        // For this special name the name window is hidden, and its off callback
                        // writes the name back into the name text.
                        if (base.msg.name == "ト書き")
                        {
                            base.engine.uiWindow.NameWindow.OnFlag = false;
                            base.engine.uiWindow.NameWindow.SetOffCallback(delegate {
                                base.engine.uiWindow.NameWindow.Text.text = "ト書き";
                            });
                        }
                        // faceOn follows the name window's visibility, except that the protagonist
                        // name below forces it on.
                        faceOn = base.engine.uiWindow.NameWindow.OnFlag;
                        if (base.msg.name == "主人公")
                        {
                            base.engine.uiWindow.NameWindow.OnFlag = false;
                            base.engine.uiWindow.LucyFc.OnFlag = true;
                            base.engine.uiWindow.LucyFc.SetOffCallback(delegate {
                                base.engine.uiWindow.NameWindow.Text.text = "主人公";
                            });
                            faceOn = true;
                        }
                        else
                        {
                            // For other speakers the protagonist face is hidden, and its off
                            // callback clears the face and records FC_OFF.
                            base.engine.uiWindow.LucyFc.OnFlag = false;
                            base.engine.uiWindow.LucyFc.SetOffCallback(delegate {
                                SingletonMonoBehaviour<QualalinGame>.Instance.lucy.ChangeNone(Lucy.Type.FACE);
                                SingletonMonoBehaviour<QualalinGame>.Instance.gbal.adv2.scriptCmd.SetLcyCmd(Lucy.Type.FACE, "FC_OFF");
                            });
                        }
                        base.engine.uiWindow.FaceWindow.OnFlag = faceOn;
                    }
                    // Placeholders are replaced; each array element is one line of the message.
                    string[] mess = ConvMessStr(base.msg.GetMess());
                    int col = mess.Length;
                    s = "";
                    isTag = false;
                    tag = "";
                    // When skip mode is VIEWED, skipping is turned off for a message not yet
                    // marked read, so unread text is typed normally.
                    if (base.engine.Input.MsgSkipFlag && ((SingletonMonoBehaviour<QualalinGame>.Instance.penv.options.MsgSkipMode == Options.OP_SKIP_MODE.VIEWED) && !Adv2.GetTxtmsgs(base.engine.ScriptIndx, base.msg.msgidx)))
                    {
                        base.engine.Input.SetMsgSkip(false);
                    }
                    // Under message skip, the voice and the whole typewriter loop are bypassed.
                    if (base.IsMsgSkipping())
                    {
                        skipflg = true;
                    }
                    else
                    {
                        int voiceId;
                        // A voice plays only when a voice name is given and vid parses as a VID
                        // definition; the parsed id is also stored as SaidId.
                        if ((base.msg.voice != "") && UsrDef.EnumTryParse("VID", base.msg.vid, out voiceId))
                        {
                            SingletonMonoBehaviour<QualalinGame>.Instance.lucy.SaidId = voiceId;
                            SoundUtil.AdvVoiPlay(base.msg.vid, base.msg.voice);
                        }
                        if (base.msg.said != "")
                        {
                            SingletonMonoBehaviour<QualalinGame>.Instance.lucy.SetSaidType(base.msg.said);
                        }
                        for (int c = 0; c < col; c++)
                        {
                            int rowLen = mess[c].Length;
                            int row = 0;
                            while (row < rowLen)
                            {
                                s = mess[c].Substring(row, 1);
                                isTag = false;
                                tag = "";
                                // A '<' starts a tag only when a '>' follows and the text is a
                                // closing tag or has '=' after its first character. Otherwise
                                // "<b>" or a lone "<" is typed character by character.
                                if (s == "<")
                                {
                                    int tagStart = row;
                                    int tagEnd = mess[c].IndexOf(">", tagStart + 1);
                                    int tagLen = (tagEnd + 1) - tagStart;
                                    tag = tagEnd < 0 ? "" : mess[c].Substring(row, tagLen);
                                    if (tag.StartsWith("</"))
                                    {
                                        isTag = true;
                                    }
                                    else if (tag.IndexOf("=") > 0)
                                    {
                                        isTag = true;
                                    }
                                }
                                if (isTag)
                                {
                                    // The whole tag is appended at once, and row jumps to its '>';
                                    // the row++ below then moves past it. Example: "<color=red>"
                                    // at row 3 has length 11, so row becomes 13 and then 14.
                                    string[] tagParts = tag.Split(this.tagsplit, StringSplitOptions.RemoveEmptyEntries);
                                    this.SetEndTag(tag, tagParts[0]);
                                    this.sbmsg.Append(tag);
                                    row += tag.Length - 1;
                                }
                                else
                                {
                                    this.sbmsg.Append(s);
                                    // Pending closing tags are added only to the displayed text,
                                    // not to sbmsg, so partly typed tagged text stays well-formed.
                                    // Example: sbmsg "<color=red>ab" is displayed as
                                    // "<color=red>ab</color>".
                                    messwnd.Text.text = this.sbmsg.ToString();
                                    if (this.taglist.Count > 0)
                                    {
                                        messwnd.Text.text = messwnd.Text.text + string.Join("", this.taglist.ToArray());
                                    }
                                    // Per-character wait is (1 - MsgSpeed) * 0.1 seconds, halved
                                    // in English. MsgSpeed 0.5 gives 0.05 s (0.025 s in English),
                                    // and MsgSpeed 1 or more gives no wait.
                                    float waittime = (1f - SingletonMonoBehaviour<QualalinGame>.Instance.penv.options.MsgSpeed) * 0.1f;
                                    if (SingletonMonoBehaviour<QualalinGame>.Instance.penv.options.LanguageMode == Language.Mode.En)
                                    {
                                        waittime *= 0.5f;
                                    }
                                    // Each frame checks for message skip, leaving Cmnd run mode,
                                    // and a click; any of these ends typing for the whole message.
                                    while (waittime > 0f)
                                    {
                                        if (base.IsMsgSkipping())
                                        {
                                            skipflg = true;
                                            break;
                                        }
                                        if (base.engine.RunMode != Adv2Enum.RunMode.Cmnd)
                                        {
                                            skipflg = true;
                                            break;
                                        }
                                        if (base.engine.Input.IsClickedBtnWait(true, Adv2Input.State.CmdMess))
                                        {
                                            skipflg = true;
                                            break;
                                        }
                                        waittime -= Time.deltaTime;
                                        yield return null;
                                    }
                                    if (skipflg)
                                    {
                                        break;
                                    }
                                    // Only typed characters add auto time; tags do not.
                                    base.engine.Input.MsgAutoTime += base.engine.Mgr.MsgAutoTimePer1Word();
                                }
                                row++;
                            }
                            if (skipflg)
                            {
                                break;
                            }
                            // Adds a newline after every line, the last one included. The final
                            // display below is built from mess, not from sbmsg.
                            this.sbmsg.Append("\n");
                        }
                    }
                    base.engine.Input.ChangeState(Adv2Input.State.None);
                    // The message is marked read even if typing was cut short.
                    Adv2.SetTxtmsgs(base.engine.ScriptIndx, base.msg.msgidx);
                    // The whole message is shown, wherever typing stopped.
                    messwnd.Text.text = string.Join("\n", mess);
                    if (skipflg)
                    {
                        yield return null;
                    }
                    base.engine.Mgr.SetNextIcon(true);
                    base.engine.Mgr.SetDictionary(base.msg.dictionarys);
                    // Outside auto mode the accumulated auto time is discarded.
                    if (!base.engine.Input.MsgAutoFlag)
                    {
                        base.engine.Input.MsgAutoTime = 0f;
                    }
                    base.engine.Command.CmndAheadChkNameSame(base.msg.name);
                }
            }
        }
    }
}
