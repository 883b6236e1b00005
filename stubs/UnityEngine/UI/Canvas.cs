// Stand-in for UnityEngine.Canvas: the root of a UI; a Behaviour that can be enabled and
// disabled. Nothing is drawn.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }
}
