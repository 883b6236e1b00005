// Stand-in for UnityEngine.AudioClip: a named sound asset with no samples.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>Stand-in only: a clip asset of that name, for a scene builder.</summary>
        public AudioClip(string name) { this.name = name; }
    }
}
