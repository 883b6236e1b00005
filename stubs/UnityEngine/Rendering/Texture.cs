// Stand-ins for UnityEngine.Texture and Texture2D: a picture's size, with no pixels.
namespace UnityEngine
{
    public class Texture : Object
    {
        internal int widthValue, heightValue;

        public int width { get { return widthValue; } }
        public int height { get { return heightValue; } }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            widthValue = width;
            heightValue = height;
        }
    }
}
