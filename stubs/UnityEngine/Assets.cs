// Stand-in for the Unity engine: assets (Sprite, Texture, Texture2D, AudioClip, AnimationClip, Material, TextAsset).
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite();
        }
    }

    public class AudioClip : Object
    {
        // A placeholder clip holds no samples.
        public float length => 0f;
    }

    public class AnimationClip : Object
    {
    }

    public class Material : Object
    {
    }

    public class TextAsset : Object
    {
        public TextAsset()
            : this(string.Empty)
        {
        }

        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }
}
