/*
 * Subclass of BundleAnimaBase that adds no members.
 */
namespace Qualalin.Util
{
    public class BundleAnimaAdvSlash : BundleAnimaBase
    {

    }
}
