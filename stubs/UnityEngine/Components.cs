// Stand-in for the Unity engine: rendering, animation, sound and physics as plain data. Nothing is
// drawn or heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        public Material(string name)
        {
            this.name = name;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = new Material[1];

        /// <summary>
        /// Unity's material getter gives the renderer its own copy, but here material and
        /// sharedMaterial read and write one slot.
        /// </summary>
        public Material material { get { return materials[0]; } set { materials[0] = value; } }
        public Material sharedMaterial { get { return materials[0]; } set { materials[0] = value; } }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public static Camera main { get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(); } }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    /// <summary>Remembers what it was told.</summary>
    public class Animator : Behaviour
    {
        public float speed = 1;
        public List<string> triggers = new List<string>();
        public Dictionary<string, bool> bools = new Dictionary<string, bool>();

        internal override void reset()
        {
            triggers = new List<string>();
            bools = new Dictionary<string, bool>();
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }

        /// <summary>
        /// The clip name is ignored here, while Unity plays that named clip.
        /// </summary>
        public void Play(string animation)
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;

        /// <summary>
        /// Emit, Clear and Stop have empty bodies here, unlike Unity's, which act on particles.
        /// </summary>
        public void Emit(int count)
        {
        }

        public void Clear()
        {
        }

        public void Stop()
        {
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
        public float pitch = 1;

        /// <summary>
        /// This is empty, unlike Unity's, which plays the clip.
        /// </summary>
        public void Play()
        {
        }

        public void PlayOneShot(AudioClip shot)
        {
        }
    }

    /// <summary>Moves its transform each frame by its velocity, slowed by drag.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float drag;
        Vector2 force;

        public void AddForce(Vector2 added)
        {
            force += added;
        }

        internal void step(float dt)
        {
            // No gravity or collision applies here, unlike Unity's 2D physics.
            velocity = (velocity + force * dt) * (1 / (1 + drag * dt));
            force = Vector2.zero;
            transform.position += (Vector3)(velocity * dt);
        }
    }
}
