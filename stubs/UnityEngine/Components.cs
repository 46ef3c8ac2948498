// Plain stand-in for the Unity engine: sound, art and UI components. Sprites, clips and materials are
// blank placeholders with a name; nothing is drawn or heard, but each sound counts its plays.
namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Material material = new Material();
    }

    public class AudioSource : Component
    {
        float level = 1;
        public AudioClip clip;
        public int timesPlayed;
        /// <summary>Kept within 0..1, as the engine does.</summary>
        public float volume { get => level; set => level = Mathf.Clamp(value, 0, 1); }
        public void Play() => timesPlayed++;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Color color;
    }
}
