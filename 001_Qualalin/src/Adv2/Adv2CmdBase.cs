/*
 * Base class for script commands driven by an Adv2Engine. The engine is injected with SetEngine
 * and must be set before any skip check. Pre stores the current message and picks the run type,
 * and subclasses put their work in Run, CoRun, Proc, Post or Exit. Pre returns Void for
 * non-coroutine commands. For coroutine commands it returns msgSkipRunType while the engine's
 * message-skip flag is set, and Enumerator otherwise. IsSceneSkipping always returns false here,
 * so this Pre never returns sceneSkipRunType.
 */
namespace Qualalin.Adv2
{
    using System;
    using System.Collections;
    using UnityEngine;
    using static Qualalin.Adv.AdvScript;
    using Qualalin.Game;

    public abstract class Adv2CmdBase
    {
        [SerializeField]
        protected Adv2Engine engine;
        [SerializeField]
        protected bool isCoroutine;
        [SerializeField]
        protected RunType msgSkipRunType;
        [SerializeField]
        protected RunType sceneSkipRunType;
        [SerializeField]
        protected Data.Message msg;
        /// <summary>
        /// Written only by EnumTryParse, through its out argument.
        /// </summary>
        [SerializeField]
        protected int defindx;

        public Adv2CmdBase()
        {
            this.isCoroutine = false;
        }

        public Adv2CmdBase(bool bCoroutine = false, RunType eMsgSkipRunType = RunType.Void, RunType eSceneSkipRunType = RunType.Void)
        {
            this.isCoroutine = bCoroutine;
            this.msgSkipRunType = eMsgSkipRunType;
            this.sceneSkipRunType = eSceneSkipRunType;
        }

        /// <summary>
        /// Delegates to UsrDef.EnumTryParse with defindx as the out target, so every call
        /// overwrites defindx; the bool reports whether the lookup succeeded.
        /// </summary>
        public bool EnumTryParse(string szKey, string szDefName) => 
            Qualalin.Game.UsrDef.EnumTryParse(szKey, szDefName, out this.defindx);

        public virtual System.Collections.IEnumerator CoRun()
        {
            yield return null;
        }

        public virtual bool Exit() => 
            false;

        /// <summary>
        /// Dereferences engine directly, so SetEngine must already have been called.
        /// </summary>
        protected bool IsMsgSkipping() => 
            this.engine.Input.MsgSkipFlag;

        protected bool IsSceneSkipping() => 
            false;

        protected bool IsSkipping()
        {
            if (!this.IsSceneSkipping() && !this.IsMsgSkipping())
            {
                return false;
            }
            return true;
        }

        public virtual void Post()
        {
        }

        /// <summary>
        /// The message is stored before anything else so the subclass's Run or CoRun can read it.
        /// Example: XWAI passes Void as its skip type, so while message skipping Pre returns Void
        /// instead of Enumerator; XMESS passes Enumerator, so it gets Enumerator either way.
        /// </summary>
        public virtual RunType Pre(Data.Message cMsg)
        {
            this.msg = cMsg;
            if (this.isCoroutine)
            {
                if (this.IsMsgSkipping())
                {
                    return this.msgSkipRunType;
                }
                if (this.IsSceneSkipping())
                {
                    return this.sceneSkipRunType;
                }
                return RunType.Enumerator;
            }
            return RunType.Void;
        }

        public virtual void Proc()
        {
        }

        public virtual void Run()
        {
        }

        public void SetEngine(Adv2Engine cEngine)
        {
            this.engine = cEngine;
        }

        /// <summary>
        /// Ignores the success flag, so a name that is not found yields default(T).
        /// </summary>
        public T ParseEnum<T>(string szEnum)
        {
            T value;
            TryParseEnum<T>(szEnum, out value);
            return value;
        }

        /// <summary>
        /// Only the first comma-separated field is looked up, and the match is an exact,
        /// case-sensitive name match. For "ABC,1,2", aCmd becomes ["ABC","1","2"] and only "ABC" is
        /// tested. On failure eCmd is XNOP and aCmd still holds the split fields.
        /// </summary>
        public bool TryParseCmd(string szArg, out Adv2Enum.Cmd eCmd, out string[] aCmd)
        {
            aCmd = szArg.Split(new char[] { ',' });
            if (Enum.IsDefined(typeof(Adv2Enum.Cmd), aCmd[0]))
            {
                eCmd = (Adv2Enum.Cmd) Enum.Parse(typeof(Adv2Enum.Cmd), aCmd[0]);
                return true;
            }
            eCmd = Adv2Enum.Cmd.XNOP;
            return false;
        }

        /// <summary>
        /// Only the text after the last dot is matched, so "A.B.C" is tested as "C"; a name with no
        /// dot is used whole. When nothing matches, eEnum is default(T) and the result is false.
        /// </summary>
        public bool TryParseEnum<T>(string szEnum, out T eEnum)
        {
            string[] parts = szEnum.Split(new char[] { '.' });
            string name = parts[parts.Length - 1];
            if (Enum.IsDefined(typeof(T), name))
            {
                eEnum = (T) Enum.Parse(typeof(T), name);
                return true;
            }
            eEnum = default(T);
            return false;
        }

        public enum RunType
        {
            Void,
            Enumerator
        }
    }
}
