// Stand-in for Unity's UnityEngine.UI layout components LayoutGroup, GridLayoutGroup, VerticalLayoutGroup and LayoutElement (plain: keeps values, arranges nothing).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding = new RectOffset();
        public virtual int layoutPriority { get { return 0; } }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { FixedColumnCount = 1, FixedRowCount }
        public Constraint constraint;
        [SerializeField] int m_ConstraintCount = 2;
        public int constraintCount { get { return m_ConstraintCount; } set { m_ConstraintCount = Mathf.Max(1, value); } }
    }

    public class VerticalLayoutGroup : LayoutGroup { }

    public class LayoutElement : UIBehaviour
    {
        public float minWidth = -1f;
        public float minHeight = -1f;
        public float preferredWidth = -1f;
    }
}
