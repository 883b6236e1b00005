// Stand-in for UnityEngine.TextAsset: a text file asset; a scene builder makes one from a string.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string textValue;

        public TextAsset(string text) { textValue = text ?? ""; }

        public string text { get { return textValue; } }
    }
}
