// Stand-in for the Unity engine, not Unity's code: nothing is drawn or heard. Rendering types hold
// their values; animations, sounds and movies keep time only, playing until their length has run.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Mesh : Object
    {
        int[] indices = new int[0];
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];

        // Indices past the vertices are rejected, as in Unity.
        public int[] triangles
        {
            get => indices;
            set
            {
                if (value.Any(i => i >= vertices.Length)) Debug.LogError("Mesh.triangles: an index is out of bounds");
                else indices = value;
            }
        }

        public void Clear()
        {
            vertices = new Vector3[0];
            indices = new int[0];
            uv = new Vector2[0];
        }

        /// <summary>
        /// These three do nothing in this stub. In Unity, RecalculateNormals and RecalculateBounds
        /// compute the mesh's normals and bounds from its vertices and triangles, and Optimize
        /// reorders the mesh data.
        /// </summary>
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
        public void Optimize() { }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
        public Mesh sharedMesh { get => mesh; set => mesh = value; }
    }

    public class Renderer : Component
    {
        Material shared;
        Renderer owner;

        // Each renderer's own copy, made when first asked for.
        public Material material
        {
            get
            {
                if (owner != this) shared = new Material(shared);
                owner = this;
                return shared;
            }
            set { shared = value; owner = this; }
        }
    }

    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { public Color color = Color.white; }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Vector2 mainTextureScale = new Vector2(1, 1);
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source) : this(source?.shader)
        {
            if (source == null) return;
            color = source.color;
            mainTextureScale = source.mainTextureScale;
            textures = new Dictionary<string, Texture>(source.textures);
        }

        public void SetTexture(string name, Texture value) => textures[name] = value;
        public Texture GetTexture(string name) => textures.GetValueOrDefault(name);
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader in this stub, unlike Unity, which returns null when no
        /// shader of that name is found.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Texture : Object { public int width, height; }
    public class Sprite : Object { }
    public class Camera : Component { }

    public class MovieTexture : Texture
    {
        public float duration;
        float end = -1;
        public void Play() => end = Time.time + duration;
        public bool isPlaying => Time.time < end;
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public class AnimationClip : Object { public float length; }

    public class AnimationState
    {
        public string name;
        public float speed = 1, time, length;
        internal bool playing;
    }

    // Play() plays the default clip from its state's time, backwards at a negative speed.
    public class Animation : Component
    {
        List<AnimationState> states = new List<AnimationState>();
        AnimationClip main;

        public AnimationClip clip
        {
            get => main;
            set
            {
                main = value;
                states.Add(new AnimationState { name = value.name, length = value.length });
            }
        }

        public AnimationState this[string name] => states.Find(s => s.name == name);
        public void Play() => this[main.name].playing = true;
        public bool isPlaying => states.Any(s => s.playing);

        void Update()
        {
            foreach (AnimationState s in states.Where(s => s.playing))
            {
                s.time += s.speed * Time.deltaTime;
                if (s.time >= s.length || s.time <= 0 && s.speed < 0)
                {
                    s.playing = false;
                    s.time = 0;
                }
            }
        }
    }

    public class AudioClip : Object { public float length; }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1, maxDistance = 500;
        float end = -1;
        public void Play() => end = clip ? Time.time + clip.length : -1;
        public void Stop() => end = -1;
        public bool isPlaying => Time.time < end;
    }
}
