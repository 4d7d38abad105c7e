/*
 * Sets the engine's message limits from three integer arguments: maximum rows, maximum columns and
 * last length. Each value is assigned only when its argument parses, so a non-numeric argument
 * keeps the previous setting.
 */
namespace Qualalin.Adv2
{
    using UnityEngine;

    public class Adv2CmdXMSGN : Adv2CmdBase
    {
        public override void Run()
        {
            int maxRow = 0;
            int maxCol = 0;
            int lastLen = 0;
            if (int.TryParse(this.msg.argument[0], out maxRow))
            {
                this.engine.Command.msgMaxRow = maxRow;
            }
            if (int.TryParse(this.msg.argument[1], out maxCol))
            {
                this.engine.Command.msgMaxCol = maxCol;
            }
            if (int.TryParse(this.msg.argument[2], out lastLen))
            {
                this.engine.Command.msgLastLen = lastLen;
            }
            base.Run();
        }
    }
}
