/*
 * Clears the message window text. The name text is also cleared unless NameSameFlag is set, and
 * the protagonist face is hidden when FaceClearFlag is set. Both flags are reset on every call, so
 * each one affects a single clear. XWCR calls Proc directly.
 */
namespace Qualalin.Adv2
{
    using UnityEngine;
    using Qualalin.Game;

    public class Adv2CmdXCLR : Adv2CmdBase
    {
        public override void Proc()
        {
            if (!this.engine.Command.NameSameFlag)
            {
                this.engine.uiWindow.NameWindow.Text.text = "";
            }
            this.engine.Command.NameSameFlag = false;
            if (this.engine.Command.FaceClearFlag)
            {
                this.engine.uiWindow.LucyFc.OnFlag = false;
            }
            this.engine.Command.FaceClearFlag = false;
            this.engine.uiWindow.MessWindow.Text.text = "";
        }

        public override void Run()
        {
            Adv2Enum.ExecType execType = this.engine.ExecType;
            this.Proc();
        }
    }
}
