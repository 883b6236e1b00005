// Stand-in for UnityEngine.UI.GridLayoutGroup: holds the grid's cell size, spacing, padding and
// column count; children are not moved.
namespace UnityEngine.UI
{
    public class GridLayoutGroup : Behaviour
    {
        [SerializeField] RectOffset m_Padding = new RectOffset();
        [SerializeField] Vector2 m_CellSize = new Vector2(100f, 100f);
        [SerializeField] Vector2 m_Spacing = Vector2.zero;
        [SerializeField] int m_ConstraintCount = 2;

        public RectOffset padding { get { return m_Padding; } set { m_Padding = value; } }
        public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; } }
        public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; } }
        public int constraintCount { get { return m_ConstraintCount; } set { m_ConstraintCount = Mathf.Max(1, value); } }
    }
}
