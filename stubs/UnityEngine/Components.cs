// Stand-in for the Unity engine (not the engine itself): animation, sound, particles, camera,
// sprites, meshes and the UI components that the game's scripts use. Nothing is drawn or heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => state == name;
    }

    /// <summary>
    /// Plays the clips that the scene registers: a trigger, or a bool set true, starts its clip, and
    /// at the clip's end its message goes to this object. A clip may show or hide this object's
    /// CanvasGroup, as a panel's animation does; a bool set false reverses that.
    /// </summary>
    public class Animator : Behaviour
    {
        private class Clip { public float length; public string message; public bool? visible; }
        private readonly Dictionary<string, Clip> clips = new Dictionary<string, Clip>();
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private string playing;
        private float remaining;
        public string idleState = "Idle";

        public Animator AddClip(string name, float length = 0, string message = null, bool? visible = null)
        {
            clips[name] = new Clip { length = length, message = message, visible = visible };
            return this;
        }

        public void SetTrigger(string name) => Play(name, true);

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
            Play(name, value);
        }

        private void Play(string name, bool on)
        {
            if (!clips.TryGetValue(name, out Clip clip)) return;
            if (clip.visible.HasValue && GetComponent<CanvasGroup>() is CanvasGroup group)
            {
                bool shown = clip.visible.Value == on;
                group.alpha = shown ? 1 : 0;
                group.blocksRaycasts = group.interactable = shown;
            }
            if (on && (clip.length > 0 || clip.message != null))
            {
                playing = name;
                remaining = clip.length;
            }
        }

        internal void Tick(float deltaTime)
        {
            if (playing == null || (remaining -= deltaTime) > 0) return;
            string message = clips[playing].message;
            playing = null;
            if (message != null) SendMessage(message);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) =>
            new AnimatorStateInfo { state = playing ?? bools.Where(b => b.Value).Select(b => b.Key).FirstOrDefault() ?? idleState };
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public float pitch = 1;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        private float rate;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public EmissionModule emission => new EmissionModule { system = this };

        public struct EmissionModule
        {
            internal ParticleSystem system;
            public MinMaxCurve rate { get => new MinMaxCurve(system.rate); set => system.rate = value.constantMax; }
        }

        public struct MinMaxCurve
        {
            public float constantMax;
            public MinMaxCurve(float constant) { constantMax = constant; }
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Mesh : Object
    {
        private int[] indices = new int[0];
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv;
        public Vector3[] normals;

        /// <summary>Refused, as the engine does, where an index points past the vertices.</summary>
        public int[] triangles
        {
            get => indices;
            set
            {
                if (value.Length % 3 != 0 || value.Any(i => i < 0 || i >= vertices.Length))
                    Debug.LogError("Failed setting triangles: some indices reference out of bounds vertices.");
                else
                    indices = value;
            }
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class MeshRenderer : Component { }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class VerticalLayoutGroup : Behaviour
    {
        public float spacing;
    }

    public class LayoutElement : Behaviour
    {
        public float minHeight;
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
        public RectTransform viewport;
        /// <summary>1 at the top, 0 at the bottom; set by the player's drag.</summary>
        public float verticalNormalizedPosition = 1;
    }
}

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
        public bool interactable = true;
    }
}
