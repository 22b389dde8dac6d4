// Stands in for Unity's art assets (Sprite, Texture, Texture2D, Shader, Font, AudioClip): blank
// placeholders with no pixels or samples. Resources.Load creates them with `new` and names them
// after their path.
namespace UnityEngine
{
    public class Sprite : Object { }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Shader : Object { }

    public class Font : Object { }

    public class AudioClip : Object
    {
        [SerializeField] private float _length = 0f;

        // Seconds of sound; a blank clip has none.
        public float length { get { return _length; } }
    }
}
