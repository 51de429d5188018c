// Stand-in for Unity's physics (UnityEngine): rigidbodies, box and sphere colliders and the enter
// messages. One step a frame: forces, gravity and motion, then a message for each pair that has just
// come to touch. There is no bounce or push-out: the game's code stops and launches the ball.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Acceleration,
        Impulse
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    /// <summary>
    /// Axis-aligned: its size times its localScale, centred on its position.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    /// <summary>
    /// Its radius times the largest axis of its localScale.
    /// </summary>
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    /// <summary>
    /// A body of mass 1 whose collider is a SphereCollider on its own object.
    /// </summary>
    public class Rigidbody : Component
    {
        internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;
        Vector3 acceleration;
        Vector3 impulse;

        /// <summary>
        /// Gathered until the next physics step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (mode == ForceMode.Impulse)
            {
                impulse += force;
            }
            else
            {
                acceleration += force;
            }
        }

        internal static void Step(float step)
        {
            Collider[] colliders = Object.FindObjectsOfType<Collider>();
            HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                // A kinematic body is skipped whole here, so it neither moves nor gets enter
                // messages; in Unity a kinematic body still sets off triggers.
                if (body.isKinematic)
                {
                    continue;
                }
                body.velocity += body.acceleration * step + body.impulse;
                if (body.useGravity)
                {
                    body.velocity += new Vector3(0, -9.81f, 0) * step;
                }
                body.acceleration = Vector3.zero;
                body.impulse = Vector3.zero;
                body.transform.position += body.velocity * step;

                SphereCollider sphere = body.GetComponent<SphereCollider>();
                if (sphere == null || !sphere.enabled)
                {
                    continue;
                }
                foreach (Collider other in colliders)
                {
                    // Only a sphere on a moving body is tested against a box; Unity also meets
                    // sphere against sphere and box against box.
                    if (other.enabled && other is BoxCollider box && other.gameObject != body.gameObject && Touches(sphere, box))
                    {
                        touching.Add((sphere, other));
                    }
                }
            }

            // Only enter messages exist here: a pair that stays in touch sends nothing, and a
            // parting pair sends no exit message, unlike Unity's OnCollisionExit and
            // OnTriggerExit.
            HashSet<(Collider, Collider)> before = contacts;
            contacts = touching;
            foreach ((Collider own, Collider other) in touching)
            {
                if (before.Contains((own, other)))
                {
                    continue;
                }
                if (own.isTrigger || other.isTrigger)
                {
                    SendTo(own.gameObject, "OnTriggerEnter", other);
                    SendTo(other.gameObject, "OnTriggerEnter", own);
                }
                else
                {
                    SendTo(own.gameObject, "OnCollisionEnter", new Collision { gameObject = other.gameObject });
                    SendTo(other.gameObject, "OnCollisionEnter", new Collision { gameObject = own.gameObject });
                }
            }
        }

        static void SendTo(GameObject obj, string message, object argument)
        {
            foreach (MonoBehaviour behaviour in obj.Components<MonoBehaviour>())
            {
                Engine.Send(behaviour, message, argument);
            }
        }

        static bool Touches(SphereCollider sphere, BoxCollider box)
        {
            Vector3 centre = sphere.transform.position;
            Vector3 scale = sphere.transform.localScale;
            float radius = sphere.radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
            Vector3 boxCentre = box.transform.position;
            Vector3 boxScale = box.transform.localScale;
            float dx = Gap(centre.x, boxCentre.x, box.size.x * boxScale.x / 2);
            float dy = Gap(centre.y, boxCentre.y, box.size.y * boxScale.y / 2);
            float dz = Gap(centre.z, boxCentre.z, box.size.z * boxScale.z / 2);
            return dx * dx + dy * dy + dz * dz <= radius * radius;
        }

        static float Gap(float point, float centre, float halfSize)
        {
            return Math.Max(0, Math.Abs(point - centre) - Math.Abs(halfSize));
        }
    }
}
