// Stand-ins for Unity's rendering, animation and sound components. Nothing is drawn or played:
// each keeps what it is told, so the host and tests can read it back.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum DepthTextureMode
    {
        None,
        Depth
    }

    public enum AnimatorUpdateMode
    {
        Normal,
        UnscaledTime
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public DepthTextureMode depthTextureMode;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in Engine.Live<Camera>())
                {
                    if (camera.enabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        internal readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
            offsets[propertyName] = offset;
        }
    }

    public class Skybox : Behaviour
    {
        public Material material;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
        public Transform probeAnchor;
        public int sortingOrder;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        internal readonly Dictionary<int, float> blendShapes = new Dictionary<int, float>();

        public void SetBlendShapeWeight(int index, float value)
        {
            blendShapes[index] = value;
        }
    }

    public class LineRenderer : Renderer
    {
        internal readonly Vector3[] positions = new Vector3[2];
        internal Color startColor = Color.white;
        internal Color endColor = Color.white;

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public void SetColors(Color start, Color end)
        {
            startColor = start;
            endColor = end;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class ParticleSystem : Component
    {
        public float startLifetime = 5f;
        public Color startColor = Color.white;

        public bool isPlaying { get; private set; }

        public bool isStopped
        {
            get { return !isPlaying; }
        }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Animator : Behaviour
    {
        public AnimatorUpdateMode updateMode;
        internal readonly List<string> triggers = new List<string>();
        internal readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        /// <summary>
        /// Each call is appended, any name is accepted, and nothing is ever consumed. Unity sets
        /// the named trigger parameter until a transition uses it, and warns about a name the
        /// controller lacks.
        /// </summary>
        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop, even with no clip set. Unity does not play without a
        /// clip and clears isPlaying when the clip ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerSnapshot : Object
    {
        /// <summary>The snapshot that the last transition put in force.</summary>
        internal static AudioMixerSnapshot inForce;

        /// <summary>
        /// The snapshot takes force at once and timeToReach is ignored, where Unity blends to it
        /// over that many seconds.
        /// </summary>
        public void TransitionTo(float timeToReach)
        {
            inForce = this;
        }
    }
}

namespace UnityEngine.VR
{
    /// <summary>Only gives the namespace that GameManager and others import; no VR here.</summary>
    public static class VRSettings
    {
    }
}
