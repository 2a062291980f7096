// Stand-in for Unity's physics, plain: colliders are axis-aligned boxes from the object's position and
// scale; a rigidbody falls under gravity, rests on the top of a solid collider under it, and is told
// once when it newly touches a collider.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public bool isTrigger;

        internal Vector3 Min(Vector3 at) => at - Size / 2;
        internal Vector3 Max(Vector3 at) => at + Size / 2;
        /// <summary>
        /// The box is the object's scale, axis-aligned, with rotation ignored. A Unity BoxCollider
        /// has its own size and center and turns with its object.
        /// </summary>
        Vector3 Size => new Vector3(Math.Abs(transform.localScale.x), Math.Abs(transform.localScale.y), Math.Abs(transform.localScale.z));
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public Vector3 velocity;
        Vector3? targetPosition;
        Quaternion? targetRotation;
        HashSet<Collider> touching = new HashSet<Collider>();

        internal override void OnCopied() => touching = new HashSet<Collider>();

        /// <summary>Where the body goes at the next physics step.</summary>
        public void MovePosition(Vector3 position) => targetPosition = position;
        public void MoveRotation(Quaternion rotation) => targetRotation = rotation;

        const float stepHeight = 0.3f, contactGap = 0.01f;

        internal void Step(List<Collider> colliders)
        {
            Collider own = GetComponent<Collider>();
            Vector3 from = transform.position, to = targetPosition ?? from;
            targetPosition = null;
            transform.rotation = targetRotation ?? transform.rotation;
            targetRotation = null;
            if (!isKinematic && useGravity)
            {
                velocity.y -= 9.81f * Time.deltaTime;
            }
            to += velocity * Time.deltaTime;
            if (own == null || !own.enabled)
            {
                transform.position = to;
                return;
            }
            List<Collider> others = colliders.Where(c => c != own && c.enabled && c.gameObject != gameObject).ToList();
            // Resting: a solid top that the body's bottom has come down through (or is a small step below).
            foreach (Collider other in others.Where(c => !c.isTrigger && Overlaps(own, to, c, 0, true)))
            {
                float top = other.Max(other.transform.position).y;
                if (own.Min(to).y < top && own.Min(from).y >= top - stepHeight)
                {
                    to.y = top + (to.y - own.Min(to).y);
                    velocity.y = Math.Max(velocity.y, 0);
                }
            }
            transform.position = to;
            HashSet<Collider> now = new HashSet<Collider>(others.Where(c => Overlaps(own, to, c, contactGap, false)));
            // Only the Enter messages are sent. Unity also sends OnCollisionStay, OnCollisionExit,
            // OnTriggerStay and OnTriggerExit, and none of them occur here.
            foreach (Collider other in now.Where(c => !touching.Contains(c)).ToList())
            {
                if (own.isTrigger || other.isTrigger)
                {
                    other.gameObject.SendMessage("OnTriggerEnter", own);
                    gameObject.SendMessage("OnTriggerEnter", other);
                }
                else
                {
                    other.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = gameObject });
                    gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = other.gameObject });
                }
            }
            touching = now;
        }

        static bool Overlaps(Collider own, Vector3 at, Collider other, float gap, bool flatOnly)
        {
            Vector3 aMin = own.Min(at), aMax = own.Max(at);
            Vector3 bMin = other.Min(other.transform.position), bMax = other.Max(other.transform.position);
            return aMin.x < bMax.x + gap && bMin.x < aMax.x + gap && aMin.z < bMax.z + gap && bMin.z < aMax.z + gap
                && (flatOnly || (aMin.y <= bMax.y + gap && bMin.y <= aMax.y + gap));
        }
    }

    static class Physics
    {
        internal static void Step(List<Component> live)
        {
            List<Collider> colliders = live.OfType<Collider>().ToList();
            foreach (Rigidbody body in live.OfType<Rigidbody>())
            {
                if (!body.destroyed && body.gameObject.activeInHierarchy)
                {
                    body.Step(colliders);
                }
            }
        }
    }
}
