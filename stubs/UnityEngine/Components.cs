/*
 * Stand-in for the Unity components that the scripts name, in their plainest headless form:
 * Camera, LineRenderer, Material, Shader (Find knows only the built-in shader that src/ names),
 * TextMesh, Animation with AnimationState and AnimationClip, SpriteRenderer, Sprite and Texture2D,
 * Canvas and CanvasGroup, and AndroidJavaObject (there is no JVM here). Nothing is drawn.
 */
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public int pixelHeight { get { return Screen.height; } }

        // The first enabled camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (var c in EngineLoop.components_)
                {
                    var cam = c as Camera;
                    if (cam != null && cam.isActiveAndEnabled && cam.tag == "MainCamera") return cam;
                }
                return null;
            }
        }
    }

    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> builtin_g = new Dictionary<string, Shader>
        {
            { "Mobile/Particles/Additive", new Shader { name = "Mobile/Particles/Additive" } },
        };

        public static Shader Find(string name)
        {
            Shader shader;
            return builtin_g.TryGetValue(name, out shader) ? shader : null;
        }

        public static void WarmupAllShaders() { }
    }

    public class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; }
        public Shader shader { get; set; }
    }

    public sealed class LineRenderer : Component
    {
        private readonly Vector3[] positions_ = new Vector3[2];

        public Material material { get; set; }
        public Color startColor { get; set; }
        public Color endColor { get; set; }
        public float startWidth { get; set; }
        public float endWidth { get; set; }

        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetPosition(int index, Vector3 position) { positions_[index] = position; }
        public Vector3 GetPosition(int index) { return positions_[index]; }
    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; }
    }

    public sealed class AnimationClip : Object { }

    public sealed class AnimationState
    {
        public string name { get; set; }
        public AnimationClip clip { get; set; }
        public bool enabled { get; set; }
        public float time { get; set; }
    }

    // A state plays from its head until it is stopped or another is played.
    public sealed class Animation : Behaviour, IEnumerable
    {
        private readonly List<AnimationState> states_ = new List<AnimationState>();

        public void AddClip(AnimationClip clip, string newName)
        {
            states_.Add(new AnimationState { name = newName, clip = clip });
        }

        public bool Play(string animation)
        {
            AnimationState found = states_.Find(s => s.name == animation);
            if (found == null) return false;
            foreach (var s in states_) s.enabled = false;
            found.enabled = true;
            return true;
        }

        public void Stop()
        {
            foreach (var s in states_) { s.enabled = false; s.time = 0f; }
        }

        public bool IsPlaying(string name)
        {
            AnimationState found = states_.Find(s => s.name == name);
            return found != null && found.enabled;
        }

        public IEnumerator GetEnumerator() { return states_.GetEnumerator(); }
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public int width { get; private set; }
        public int height { get; private set; }
    }

    public sealed class Sprite : Object
    {
        public Rect rect { get; private set; }
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public sealed class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
    }

    public sealed class Canvas : Behaviour { }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return default(T); }
        public void Call(string methodName, params object[] args) { }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public enum TimeScope { Today, Week, AllTime }
}
