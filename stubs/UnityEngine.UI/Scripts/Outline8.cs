// Stand-in for the third-party Outline8 UI effect (an outline in eight directions) and its ModifiedShadow base (plain: keeps the colour, draws nothing).
namespace UnityEngine.UI.Extensions
{
    public class ModifiedShadow : Shadow { }
}

namespace UnityEngine.UI
{
    public class Outline8 : Extensions.ModifiedShadow { }
}
