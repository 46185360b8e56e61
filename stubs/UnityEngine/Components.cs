// Stand-in for the Unity engine, not the engine's own code: rendering, animation, audio and physics
// reduced to the state that the game's scripts set and read. Nothing is drawn or heard: audio
// writes its lines through Debug.Log, and the floor is the plane y = 0.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        internal Material(string name)
        {
            this.name = name;
        }

        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
        }

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }

        public Color GetColor(string name)
        {
            return colors.TryGetValue(name, out Color value) ? value : default;
        }
    }

    public class Renderer : Component
    {
        Material assigned, copy;

        public int sortingOrder;

        /// <summary>
        /// The renderer's own copy of the material assigned, named "&lt;name&gt; (Instance)".
        /// </summary>
        public Material material
        {
            get
            {
                if (copy == null && assigned != null)
                {
                    copy = new Material(assigned) { name = assigned.name + " (Instance)" };
                }
                return copy;
            }
            set
            {
                assigned = value;
                copy = null;
            }
        }
    }

    public class TrailRenderer : Renderer
    {
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The first active camera on an object tagged MainCamera.
        /// </summary>
        public static Camera main => (Camera)Engine.behaviours.Find(b => b is Camera && !b.dead && b.gameObject.activeInHierarchy && b.CompareTag("MainCamera"));
    }

    public static class Resources
    {
        /// <summary>
        /// A material named path where a file path.* lies in the program's Resources folder, else null.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            bool found = Directory.Exists(folder) && Directory.GetFiles(folder, path + ".*").Length > 0;
            return found && systemTypeInstance == typeof(Material) ? new Material(path) : null;
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// The state last played.
        /// </summary>
        public string state { get; private set; }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            state = stateName;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float level = 1f;
        public float pitch = 1f;
        public bool playOnAwake = true;

        public bool isPlaying { get; private set; }

        public float volume
        {
            get { return level; }
            set { level = Math.Clamp(value, 0f, 1f); }
        }

        internal override void Wake()
        {
            if (playOnAwake && clip != null)
            {
                Play();
            }
        }

        public void Play()
        {
            isPlaying = true;
            Debug.Log($"audio: {gameObject.name} plays {clip?.name} at volume {volume:0.###}, pitch {pitch:0.##}");
        }

        public void Stop()
        {
            isPlaying = false;
            Debug.Log($"audio: {gameObject.name} stops {clip?.name}");
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            Debug.Log($"audio: {gameObject.name} plays {clip?.name} once at volume {volume * volumeScale:0.###}");
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }

        /// <summary>
        /// Adds the motion to the position; where y would go below the floor at 0 it stays at 0 and
        /// the controller is grounded.
        /// </summary>
        public void Move(Vector3 motion)
        {
            Vector3 next = transform.position + motion;
            isGrounded = next.y < 0f;
            if (isGrounded)
            {
                next.y = 0f;
            }
            transform.position = next;
        }
    }

    public class ControllerColliderHit
    {
        public ControllerColliderHit(Collider collider)
        {
            this.collider = collider;
        }

        public Collider collider { get; }

        public GameObject gameObject => collider.gameObject;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            Debug.Log($"audio: mixer {name} set to {value} dB");
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return values.TryGetValue(name, out value);
        }
    }
}
