// Stand-in for UnityEngine.Physics: raycasts against box colliders, and the physics step that
// finds overlapping colliders and sends the trigger and collision messages. There is no collision
// response and no integration of velocity or gravity.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        /// <summary>A pair that overlapped at the last step, keyed by the two colliders' ids (smaller first).</summary>
        sealed class Contact
        {
            public Collider a, b;
            public bool trigger;
            public int step;
        }

        const float RayEpsilon = 1e-3f;
        static readonly Dictionary<(int, int), Contact> contacts = new Dictionary<(int, int), Contact>();
        static int stepCount;

        /// <summary>
        /// The nearest enabled BoxCollider on an active object whose layer is in layerMask, within
        /// maxDistance; boxes the ray starts inside or on are not hit; triggers are hit too.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -1)
        {
            hitInfo = default(RaycastHit);
            float best = float.PositiveInfinity;
            foreach (var box in Engine.ActiveComponents<BoxCollider>())
            {
                if (!box.enabled || ((1 << box.gameObject.layer) & layerMask) == 0) continue;
                Vector3 normal;
                float t = box.WorldShape().RayEnter(ray.origin, ray.direction, RayEpsilon, out normal);
                if (t < 0f || t > maxDistance || t >= best) continue;
                best = t;
                hitInfo = new RaycastHit { point = ray.GetPoint(t), normal = normal, distance = t, collider = box };
            }
            return hitInfo.collider != null;
        }

        static bool Live(Collider c) { return c != null && c.enabled && c.gameObject.activeInHierarchy; }

        static (int, int) Key(Collider a, Collider b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? (x, y) : (y, x);
        }

        /// <summary>Drops a collider's tracked pairs with no exit message (it was switched off).</summary>
        internal static void Forget(Collider c)
        {
            foreach (var key in contacts.Where(p => p.Value.a == (object)c || p.Value.b == (object)c).Select(p => p.Key).ToList()) contacts.Remove(key);
        }

        /// <summary>
        /// One physics step: every pair of live colliders that overlaps (neither on the same
        /// GameObject nor on the same Rigidbody) is a trigger pair when one is a trigger and one
        /// has a Rigidbody (Enter, then Stay each step, then Exit), or a solid pair when neither is
        /// a trigger and one has a non-kinematic Rigidbody (OnCollisionEnter once per touch). A pair
        /// whose collider was disabled, deactivated or destroyed is dropped with no Exit.
        /// </summary>
        internal static void Step()
        {
            stepCount++;
            var shapes = Engine.ActiveComponents<Collider>().Where(c => c.enabled).Select(c => c.WorldShape()).ToList();
            var bodies = shapes.Select(s => s.collider.attachedRigidbody).ToList();
            var found = new List<(int, int, Vector3)>();
            for (int i = 0; i < shapes.Count; i++)
            {
                for (int j = i + 1; j < shapes.Count; j++)
                {
                    var ca = shapes[i].collider;
                    var cb = shapes[j].collider;
                    if (ca.gameObject == cb.gameObject || (bodies[i] != null && bodies[i] == bodies[j])) continue;
                    bool trigger = ca.isTrigger || cb.isTrigger;
                    if (trigger ? bodies[i] == null && bodies[j] == null : !Dynamic(bodies[i]) && !Dynamic(bodies[j])) continue;
                    Vector3 normal;
                    if (shapes[i].Overlaps(shapes[j], out normal)) found.Add((i, j, normal));
                }
            }
            // Messages go out after every overlap is known; a receiver may switch colliders off
            // meanwhile, so each pair is checked again before its messages.
            foreach (var (i, j, normal) in found)
            {
                var ca = shapes[i].collider;
                var cb = shapes[j].collider;
                if (!Live(ca) || !Live(cb)) continue;
                bool trigger = ca.isTrigger || cb.isTrigger;
                var key = Key(ca, cb);
                Contact old;
                bool had = contacts.TryGetValue(key, out old) && old.trigger == trigger;
                contacts[key] = new Contact { a = ca, b = cb, trigger = trigger, step = stepCount };
                if (trigger) SendBoth(ca, cb, had ? "OnTriggerStay" : "OnTriggerEnter");
                else if (!had) SendCollision(ca, cb, bodies[i], bodies[j], normal);
            }
            foreach (var pair in contacts.Where(p => p.Value.step != stepCount).ToList())
            {
                contacts.Remove(pair.Key);
                var c = pair.Value;
                if (c.trigger && Live(c.a) && Live(c.b)) SendBoth(c.a, c.b, "OnTriggerExit");
            }
        }

        static bool Dynamic(Rigidbody rb) { return rb != null && !rb.isKinematic; }

        static void SendBoth(Collider a, Collider b, string message)
        {
            Send(a, message, b);
            Send(b, message, a);
        }

        /// <summary>To the collider's GameObject and, when its Rigidbody sits on a parent, to that one too.</summary>
        static void Send(Collider self, string message, object arg)
        {
            var go = self.gameObject;
            var rb = self.attachedRigidbody;
            Engine.SendMessage(go, message, arg, false);
            if (rb != null && rb.gameObject != go) Engine.SendMessage(rb.gameObject, message, arg, false);
        }

        /// <summary>
        /// OnCollisionEnter to both sides. The impulse is the one that would stop the bodies
        /// approaching along the contact normal (no bounce; a missing or kinematic body counts as
        /// infinitely heavy); nothing is applied.
        /// </summary>
        static void SendCollision(Collider a, Collider b, Rigidbody ra, Rigidbody rb, Vector3 normal)
        {
            var va = ra != null ? ra.velocity : Vector3.zero;
            var vb = rb != null ? rb.velocity : Vector3.zero;
            float inverse = InverseMass(ra) + InverseMass(rb);
            float approach = -Vector3.Dot(va - vb, normal);
            var impulse = inverse > 0f && approach > 0f ? normal * (approach / inverse) : Vector3.zero;
            Send(a, "OnCollisionEnter", new Collision(b, impulse, vb - va));
            Send(b, "OnCollisionEnter", new Collision(a, -impulse, va - vb));
        }

        static float InverseMass(Rigidbody rb) { return Dynamic(rb) && rb.mass > 0f ? 1f / rb.mass : 0f; }
    }
}
