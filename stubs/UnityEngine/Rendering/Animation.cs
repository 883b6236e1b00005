// Stand-in for UnityEngine.Animation, the legacy animation component: the game only holds it in a
// field, so it holds nothing and plays nothing.
namespace UnityEngine
{
    public class Animation : Behaviour { }
}
