// Stand-in for Unity's built-in components and assets (UnityEngine): Camera, renderers, Sprite, Animator,
// audio, ParticleSystem and TextMesh. They hold the state the scripts set, for the scripts and the host's
// `show`; nothing is drawn or heard.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    // A placeholder for art: a name and its size in world units.
    public class Sprite : Object
    {
        public Bounds bounds { get; }

        public Sprite(string name, float width = 1f, float height = 1f)
        {
            this.name = name;
            bounds = new Bounds { size = new Vector3(width, height, 0) };
        }
    }

    public class AnimationClip : Object { }

    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    // Records the state played last.
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public string state;

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) => state = stateName;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }

        // A disabled source does not play, as in Unity.
        public void Play() => isPlaying = enabled;

        public void Stop() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public class TextMesh : Component
    {
        public string text;
        public Color color = Color.white;
    }
}
