/*
 * Declares Adv2Branch, which adds nothing to Adv2BranchBase.
 */
namespace Qualalin.Adv2
{
    public class Adv2Branch : Adv2BranchBase
    {
    }
}
