// Stand-in for UnityEngine.Sprite: a part of a texture with a pivot; nothing is drawn. A scene
// builder makes a blank one with Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero).
namespace UnityEngine
{
    public class Sprite : Object
    {
        Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite();
        }
    }
}
