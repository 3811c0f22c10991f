// Stand-in for Unity's built-in components and assets: renderers, animator, audio, camera and 2D
// physics. Renderers only hold their values; audio writes the clip it plays; physics moves bodies and
// reports trigger overlaps.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Material : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public class LineRenderer : Behaviour
    {
        Vector3[] positions = new Vector3[0];
        public float startWidth;
        public int sortingOrder;
        public Material material;

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, value); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }
    }

    public class TextMesh : Component
    {
        public string text;
        public int fontSize;
        public float characterSize = 1f;
    }

    /// <summary>
    /// There are no animations to play, so the parameters the scripts set go nowhere.
    /// </summary>
    public class Animator : Behaviour
    {
        public void SetBool(string name, bool value)
        {
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public void Play()
        {
            Engine.Write("Play: " + (clip == null ? "(no clip)" : clip.name));
        }

        /// <summary>
        /// Nothing sounds here, so there is nothing to stop.
        /// </summary>
        public void Stop()
        {
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                {
                    // Unlike Unity, which takes only an enabled Camera component, this stub checks
                    // the object's tag and activity but never the component's own enabled flag.
                    if (go.tag == "MainCamera" && !go.destroyed && go.activeInHierarchy && go.GetComponent<Camera>() != null)
                    {
                        return go.GetComponent<Camera>();
                    }
                }
                return null;
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        /// <summary>
        /// A force acts for one physics step on a mass of 1: velocity grows by force times the step.
        /// </summary>
        public void AddForce(Vector2 force)
        {
            velocity = velocity + force * Engine.FrameTime;
        }
    }

    /// <summary>
    /// A box of the given size centred on its object, scaled with it; overlap is tested in x and y.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal bool Live { get { return Engine.Runs(this) && !gameObject.isPrefab; } }

        internal void Bounds(out Vector2 min, out Vector2 max)
        {
            Vector3 scale = transform.lossyScale;
            Vector2 half = new Vector2(Math.Abs(size.x * scale.x) / 2f, Math.Abs(size.y * scale.y) / 2f);
            Vector2 centre = transform.position;
            min = centre - half;
            max = centre + half;
        }
    }

    public class BoxCollider2D : Collider2D
    {
    }

    /// <summary>
    /// Here a capsule is tested as its full box, without the rounded ends that Unity gives it.
    /// </summary>
    public class CapsuleCollider2D : Collider2D
    {
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
    }

    public static class Physics2D
    {
        /// <summary>
        /// The first live collider on the segment from origin along direction for distance.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            RaycastHit2D best = new RaycastHit2D();
            float bestT = float.MaxValue;
            Vector2 d = direction.normalized * distance;
            foreach (Collider2D c in Colliders())
            {
                c.Bounds(out Vector2 min, out Vector2 max);
                float enter = 0f;
                float exit = 1f;
                if (Slab(origin.x, d.x, min.x, max.x, ref enter, ref exit) && Slab(origin.y, d.y, min.y, max.y, ref enter, ref exit) && enter < bestT)
                {
                    bestT = enter;
                    best = new RaycastHit2D { collider = c, point = origin + d * enter };
                }
            }
            return best;
        }

        static bool Slab(float start, float delta, float min, float max, ref float enter, ref float exit)
        {
            if (Math.Abs(delta) < 1e-9f)
            {
                return start >= min && start <= max;
            }
            float t1 = (min - start) / delta;
            float t2 = (max - start) / delta;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }

        static List<Collider2D> Colliders()
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (GameObject go in Engine.objects.ToList())
            {
                foreach (Component c in go.components)
                {
                    if (c is Collider2D collider && collider.Live)
                    {
                        list.Add(collider);
                    }
                }
            }
            return list;
        }

        static readonly List<(Collider2D, Collider2D)> touching = new List<(Collider2D, Collider2D)>();
        static readonly HashSet<(Collider2D, Collider2D)> touchingSet = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// Moves every body by its velocity, then sends OnTriggerEnter2D / OnTriggerExit2D to the
        /// scripts of both objects of each pair that began or stopped overlapping.
        /// </summary>
        internal static void Simulate(float step)
        {
            foreach (GameObject go in Engine.objects.ToList())
            {
                Rigidbody2D body = go.GetComponent<Rigidbody2D>();
                if (body != null && go.activeInHierarchy)
                {
                    // Bodies move by velocity alone: unlike Unity's Rigidbody2D, this stub applies
                    // no gravity or drag, and solid colliders never push bodies apart.
                    go.transform.position = go.transform.position + (Vector3)(body.velocity * step);
                }
            }
            List<Collider2D> colliders = Colliders();
            List<(Collider2D, Collider2D)> now = new List<(Collider2D, Collider2D)>();
            Vector2[] mins = new Vector2[colliders.Count];
            Vector2[] maxs = new Vector2[colliders.Count];
            for (int i = 0; i < colliders.Count; i++)
            {
                colliders[i].Bounds(out mins[i], out maxs[i]);
            }
            // Sweep along x: only boxes whose x ranges meet are compared.
            int[] order = Enumerable.Range(0, colliders.Count).OrderBy(k => mins[k].x).ToArray();
            for (int a = 0; a < order.Length; a++)
            {
                int i = order[a];
                for (int b = a + 1; b < order.Length && mins[order[b]].x <= maxs[i].x; b++)
                {
                    int j = order[b];
                    // Every overlapping pair on two different objects counts here. Unity sends
                    // trigger messages only where one of the colliders is a trigger and a
                    // Rigidbody2D is involved.
                    if (colliders[i].gameObject != colliders[j].gameObject && mins[i].y <= maxs[j].y && mins[j].y <= maxs[i].y)
                    {
                        now.Add((colliders[i], colliders[j]));
                    }
                }
            }
            // Lists keep the messages in a repeatable order; the sets answer "already touching?".
            HashSet<(Collider2D, Collider2D)> nowSet = new HashSet<(Collider2D, Collider2D)>(now);
            foreach ((Collider2D a, Collider2D b) in touching.ToList())
            {
                if (!nowSet.Contains((a, b)) && !nowSet.Contains((b, a)))
                {
                    touching.Remove((a, b));
                    touchingSet.Remove((a, b));
                    if (!a.IsDead && !b.IsDead)
                    {
                        Notify(a, b, "OnTriggerExit2D");
                    }
                }
            }
            foreach ((Collider2D a, Collider2D b) in now)
            {
                if (!touchingSet.Contains((a, b)) && !touchingSet.Contains((b, a)))
                {
                    touching.Add((a, b));
                    touchingSet.Add((a, b));
                    Notify(a, b, "OnTriggerEnter2D");
                }
            }
        }

        internal static void Clear()
        {
            touching.Clear();
            touchingSet.Clear();
        }

        static void Notify(Collider2D a, Collider2D b, string message)
        {
            foreach (MonoBehaviour script in Engine.Behaviours(a.gameObject, false).ToList())
            {
                Engine.Call(script, message, b);
            }
            foreach (MonoBehaviour script in Engine.Behaviours(b.gameObject, false).ToList())
            {
                Engine.Call(script, message, a);
            }
        }
    }
}
