/*
 * Dispatches effect commands: args[0] names an effect type, and the matching entry in effLists
 * runs its CoBegin or CoRelease with the full argument array. Init, called from InitAwake, calls
 * Init on every effect in the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Qualalin.Adv2 {

    public class Adv2EffectBase : Adv2ClassBase {

        /// <summary>
        /// Entries must be ordered by the numeric value of EffectType, because the parsed enum is
        /// used as the list index.
        /// </summary>
        public List<Adv2EffBase> effLists;

        protected override void InitAwake() {
            Init();
        }

        public static bool TypeTryParse(string szType, out Adv2EffectEnum.EffectType eType) {
            // Only exact, case-sensitive member names pass; on failure eType is NONE.
            if (Enum.IsDefined(typeof(Adv2EffectEnum.EffectType), szType)) {
                eType = (Adv2EffectEnum.EffectType)Enum.Parse(typeof(Adv2EffectEnum.EffectType), szType);
                return true;
            }

            eType = Adv2EffectEnum.EffectType.NONE;
            return false;
        }

        public override void Init() {
            int max = effLists.Count;
            for (int i = 0; i < max; i++) {
                effLists[i].Init();
            }
        }

        public IEnumerator CoBegin(string[] args, bool bMsgSkip) {
            Adv2EffectEnum.EffectType eff;

            // A name with the "EffectType." prefix and the bare name select the same entry; an
            // unknown name makes begin do nothing.
            if (TypeTryParse(args[0].Replace("EffectType.", ""), out eff)) {
                yield return effLists[(int)eff].CoBegin(args, bMsgSkip);
            }
        }

        public IEnumerator CoRelease(string[] args, bool bMsgSkip) {
            Adv2EffectEnum.EffectType eff;

            if (TypeTryParse(args[0].Replace("EffectType.", ""), out eff)) {
                yield return effLists[(int)eff].CoRelease(args, bMsgSkip);
            }
        }
    }
}
