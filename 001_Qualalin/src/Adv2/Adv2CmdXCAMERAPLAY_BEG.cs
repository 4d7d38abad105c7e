/*
 * Starts a camera play from all of the message's arguments, after passing the current skip states
 * to the camera system and clearing its restore flag and current camera. When Play succeeds with a
 * nonzero identifier, the message and identifier are recorded through scriptCmd.SetEffect.
 * XCAMERAPLAY_WAI's Run looks that identifier up again by command name and argument.
 */
namespace Qualalin.Adv2
{
    using UnityEngine;
    using Qualalin.Game;

    public class Adv2CmdXCAMERAPLAY_BEG : Adv2CmdBase
    {
        public override void Run()
        {
            uint identifier = 0;
            string cameraName = this.msg.argument[0];
            InstanceMonoBehaviour<CameraPlaySystem>.Instance.SceneSkip = this.IsSceneSkipping();
            InstanceMonoBehaviour<CameraPlaySystem>.Instance.MsgSkip = this.IsMsgSkipping();
            InstanceMonoBehaviour<CameraPlaySystem>.Instance.IsRestore = false;
            InstanceMonoBehaviour<CameraPlaySystem>.Instance.SetCurrentCamera(null);
            if (InstanceMonoBehaviour<CameraPlaySystem>.Instance.Play(this.msg.argument.ToArray(), ref identifier, true) && (identifier > 0))
            {
                SingletonMonoBehaviour<QualalinGame>.Instance.gbal.adv2.scriptCmd.SetEffect(this.msg, identifier);
            }
            base.Run();
        }
    }
}
