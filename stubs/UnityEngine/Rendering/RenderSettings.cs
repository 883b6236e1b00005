// Stand-in for UnityEngine.RenderSettings: the scene's fog switch, held as a value.
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static bool fog { get; set; }
    }
}
