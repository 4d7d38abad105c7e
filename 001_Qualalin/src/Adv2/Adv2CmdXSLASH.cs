/*
 * Plays a slash animation loaded by the name in argument[0], hands PlayStart a callback that plays
 * the sound named by argument[1], and yields each frame until it stops playing before destroying
 * it.
 */
namespace Qualalin.Adv2
{
    using System.Collections;
    using UnityEngine;
    using Util;

    public class Adv2CmdXSLASH : Adv2CmdBase
    {
        public Adv2CmdXSLASH() : base(true, RunType.Enumerator, RunType.Void) { }

        public override IEnumerator CoRun()
        {
            BundleAnimaAdvSlash cAdvSlash = null;
            yield return LoadUtil.CoLoadAsset<GameObject>(
                msg.argument[0], "data/advslash/advslash.unity3d", (srcobj, assetname, bActive) =>
                {
                    cAdvSlash = SysUtility.ObjInstantiate(srcobj, engine.Mgr.ParentObjs[1], true, "").GetComponent<BundleAnimaAdvSlash>();
                });

            // cAdvSlash stays null unless the load callback ran and the instance has a
            // BundleAnimaAdvSlash, in which case nothing plays.
            if (cAdvSlash != null)
            {
                cAdvSlash.PlayStart(() => {
                    SoundUtil.Nse.Play(msg.argument[1]); // 音を鳴らす
                });
                while (cAdvSlash.IsPlaying)
                {
                    yield return null;
                }

                cAdvSlash.DestorySelf();
                yield return null;
            }
        }
    }
}
