// Stand-in for the Unity engine: plain physics. Bodies move by their velocity (no gravity, no
// bounce), colliders are spheres, and overlaps that begin or end send the scripts' messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public float drag;
        bool kinematic;

        // A body made kinematic stops; it keeps no velocity.
        public bool isKinematic
        {
            get => kinematic;
            set
            {
                kinematic = value;
                if (value)
                    velocity = Vector3.zero;
            }
        }

        // One push of a 0.02 s physics step.
        public void AddForce(Vector3 force)
        {
            if (!kinematic)
                velocity += force / mass * 0.02f;
        }

        // Away from the explosion, falling off to nothing at its radius.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = transform.position - explosionPosition;
            float share = 1 - away.magnitude / explosionRadius;
            if (share > 0)
                AddForce(away.normalized * (explosionForce * share));
        }
    }

    public class Collider : Component
    {
        /// <summary>
        /// Unity's base Collider has no radius; SphereCollider and CapsuleCollider carry one.
        /// </summary>
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public class Collision
    {
        internal Collision(GameObject other) => gameObject = other;

        public GameObject gameObject { get; }
    }

    public static class Physics
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var pair = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore)
                ignored.Add(pair);
            else
                ignored.Remove(pair);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            StandInHost.Live<Collider>().Where(c => Vector3.Distance(c.transform.position, position) < radius + c.radius).ToArray();

        /// <summary>
        /// No Rigidbody is needed for a pair to meet here, while Unity sends collision and trigger
        /// messages only when at least one of the two has one.
        /// </summary>
        static bool Meet(Collider a, Collider b) =>
            !(a.isTrigger && b.isTrigger) && a.transform.root != b.transform.root
            && !ignored.Contains((Math.Min(a.gameObject.layer, b.gameObject.layer), Math.Max(a.gameObject.layer, b.gameObject.layer)))
            && Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius;

        internal static void Step()
        {
            float dt = Time.deltaTime;
            foreach (Rigidbody body in StandInHost.Live<Rigidbody>().Where(b => !b.isKinematic))
            {
                body.transform.position += body.velocity * dt;
                body.velocity *= Math.Max(0, 1 - body.drag * dt);
            }

            List<Collider> colliders = StandInHost.Live<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (Meet(colliders[i], colliders[j]))
                        now.Add((colliders[i], colliders[j]));

            // A pair that parts while both are live is told; one switched off or destroyed is dropped.
            foreach (var (a, b) in contacts.Where(p => !now.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger)))
                if (StandInHost.Alive(a) && StandInHost.Alive(b))
                    Touch(a, b, "OnTriggerExit");
            var begun = now.Where(p => !contacts.Contains(p)).ToList();
            contacts = now;
            foreach (var (a, b) in begun)
                Touch(a, b, a.isTrigger || b.isTrigger ? "OnTriggerEnter" : "OnCollisionEnter");
        }

        /// <summary>
        /// Only the enter messages and OnTriggerExit reach this method; Unity also sends
        /// OnCollisionExit and the Stay messages.
        /// </summary>
        static void Touch(Collider a, Collider b, string message)
        {
            bool trigger = message != "OnCollisionEnter";
            StandInHost.Message(a.gameObject, message, trigger ? b : new Collision(b.gameObject));
            StandInHost.Message(b.gameObject, message, trigger ? a : new Collision(a.gameObject));
        }
    }
}
