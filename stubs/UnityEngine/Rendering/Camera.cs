// Stand-in for UnityEngine.Camera: holds its settings; no picture is made.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        float[] cullDistances = new float[32];

        /// <summary>A distance per layer (0 = the far plane); kept as a copy, as the engine does.</summary>
        public float[] layerCullDistances
        {
            get { return (float[])cullDistances.Clone(); }
            set { cullDistances = value == null ? new float[32] : (float[])value.Clone(); }
        }
    }
}
