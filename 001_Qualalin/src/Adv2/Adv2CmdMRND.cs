/*
 * The branch command of Adv2CmdMSTD, but with isRandom set to true, which is passed on to
 * Branch.Run.
 */
namespace Qualalin.Adv2
{
    public class Adv2CmdMRND : Adv2CmdMSTD
    {
        public Adv2CmdMRND()
        {
            this.isRandom = true;
        }
    }
}
