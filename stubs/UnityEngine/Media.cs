// Stand-in for the Unity engine: what the renderer, the animator and the speakers would show,
// kept as data that can be read back. Nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }

        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out Vector2 v) ? v : default;

        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
    }

    public class Renderer : Component
    {
        Material shared;
        bool own;

        public Material sharedMaterial
        {
            get => shared;
            set
            {
                shared = value;
                own = false;
            }
        }

        // The first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!own)
                    shared = new Material(shared ?? new Material());
                own = true;
                return shared;
            }
            set
            {
                shared = value;
                own = true;
            }
        }
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Light : Behaviour
    {
        public float range = 10;
    }

    public class Sprite : Object
    {
    }

    public class Animator : Behaviour
    {
        public List<string> triggers = new List<string>();

        public void SetTrigger(string name)
        {
            // Unlike Unity, each trigger is kept in triggers and logged to standard output. No
            // animator state runs, so triggers are never consumed.
            triggers.Add(name);
            Debug.LogFormat("Animator trigger {0} on {1}", name, gameObject.name);
        }
    }

    public struct AnimatorStateInfo
    {
    }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    // No particles are simulated: only whether the system plays and its clock.
    public class ParticleSystem : Component
    {
        public float time;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;

        public void Clear()
        {
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true once set, because nothing here clears it; Unity clears it when the
        /// clip ends or Stop is called.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    // Editor drawing, never shown here.
    public static class Gizmos
    {
        public static Color color;

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public readonly string menuItem;

        public ContextMenu(string itemName) => menuItem = itemName;
    }
}
