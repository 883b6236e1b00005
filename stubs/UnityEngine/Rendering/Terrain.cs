// Stand-in for UnityEngine.Terrain: holds whether trees and foliage are drawn; no picture is made.
namespace UnityEngine
{
    public class Terrain : Behaviour
    {
        [SerializeField] bool m_DrawTreesAndFoliage = true;

        public bool drawTreesAndFoliage { get { return m_DrawTreesAndFoliage; } set { m_DrawTreesAndFoliage = value; } }
    }
}
