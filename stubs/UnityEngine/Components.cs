// Stand-in for the Unity engine's built-in components: camera, renderers, particles, audio, animator,
// 2D physics (box overlaps, triggers, velocity), and the plain-data 3D physics types the scripts name.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Orthographic only; the view is orthographicSize high on each side of the camera's position.</summary>
    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public Color backgroundColor { get; set; }
        public static Camera main =>
            Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);

        float HalfWidth => orthographicSize * Screen.width / Screen.height;
        /// <summary>
        /// The camera's rotation is ignored. Unity maps through the full view, so these three agree
        /// with it only for an unrotated orthographic camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(
            transform.position.x + (p.x / Screen.width - 0.5f) * 2f * HalfWidth,
            transform.position.y + (p.y / Screen.height - 0.5f) * 2f * orthographicSize, transform.position.z + p.z);
        public Vector3 WorldToViewportPoint(Vector3 p) => new Vector3(
            (p.x - transform.position.x) / (2f * HalfWidth) + 0.5f, (p.y - transform.position.y) / (2f * orthographicSize) + 0.5f, p.z - transform.position.z);
        public Vector3 ViewportToWorldPoint(Vector3 p) => new Vector3(
            transform.position.x + (p.x - 0.5f) * 2f * HalfWidth, transform.position.y + (p.y - 0.5f) * 2f * orthographicSize, transform.position.z + p.z);
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        /// <summary>A 1×1 sprite times the world scale.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), 0));
            }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public Vector2 size { get; set; } = Vector2.one;
    }

    public sealed class Sprite : Object
    {
        internal Sprite(string name) { this.name = name; }
    }

    /// <summary>Plays for its duration of game time.</summary>
    public sealed class ParticleSystem : Component
    {
        internal float duration = 1f, startTime = float.NegativeInfinity;
        internal int maxParticles = 1000;
        internal float simulationSpeed = 1f;
        internal ParticleSystemSimulationSpace simulationSpace;
        /// <summary>
        /// Looping and simulationSpeed are ignored, so this turns false duration seconds after
        /// Play. Unity keeps a looping system playing until it is stopped.
        /// </summary>
        public bool isPlaying => Time.time - startTime < duration;
        public void Play() => startTime = Time.time;
        public MainModule main => new MainModule(this);

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public int maxParticles { get => system.maxParticles; set => system.maxParticles = value; }
            public ParticleSystemSimulationSpace simulationSpace { get => system.simulationSpace; set => system.simulationSpace = value; }
            public float simulationSpeed { get => system.simulationSpeed; set => system.simulationSpeed = value; }
        }
    }

    public enum ParticleSystemSimulationSpace { Local, World }

    public sealed class AudioClip : Object
    {
        internal AudioClip(string name) { this.name = name; }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        internal bool isPlaying;
        /// <summary>
        /// isPlaying stays true until Stop. In Unity it turns false once a non-looping clip has
        /// played to its end.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    /// <summary>Records the triggers it is given.</summary>
    public class Animator : Behaviour
    {
        internal readonly List<string> triggers = new List<string>();
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class Collider : Component { }
    public class Rigidbody : Component { }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        public bool isTrigger { get; set; }
        internal virtual Vector2 LocalSize => Vector2.one;

        /// <summary>
        /// This is an axis-aligned box that ignores rotation: a circle counts as its bounding
        /// square and a polygon as a 1×1 box, whereas Unity tests the real shapes.
        /// </summary>
        internal (Vector2 min, Vector2 max) Box()
        {
            Vector3 s = transform.lossyScale, p = transform.position;
            Vector2 center = new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
            Vector2 half = new Vector2(System.Math.Abs(LocalSize.x * s.x) / 2, System.Math.Abs(LocalSize.y * s.y) / 2);
            return (center - half, center + half);
        }
        internal bool Live => isActiveAndEnabled;
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Vector2 LocalSize => size;
    }

    public sealed class CircleCollider2D : Collider2D
    {
        internal float radius = 0.5f;
        internal override Vector2 LocalSize => new Vector2(radius * 2, radius * 2);
    }

    public sealed class PolygonCollider2D : Collider2D { }

    /// <summary>Moves by its velocity each fixed step; no gravity, no collision response.</summary>
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public bool simulated { get; set; } = true;
    }

    public class Effector2D : Behaviour { }
    public class AreaEffector2D : Effector2D { public float forceMagnitude { get; set; } }
    public class PointEffector2D : Effector2D { public float forceMagnitude { get; set; } }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    /// <summary>World boxes of active colliders: point and circle queries, and trigger enter/exit each fixed step.</summary>
    public class Physics2D
    {
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>(new SamePair());

        class SamePair : IEqualityComparer<(Collider2D, Collider2D)>
        {
            public bool Equals((Collider2D, Collider2D) a, (Collider2D, Collider2D) b) =>
                ReferenceEquals(a.Item1, b.Item1) && ReferenceEquals(a.Item2, b.Item2);
            public int GetHashCode((Collider2D, Collider2D) p) => p.Item1.GetHashCode() * 31 + p.Item2.GetHashCode();
        }

        static IEnumerable<Collider2D> Colliders(int layerMask) =>
            Engine.objects.Where(o => o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0)
                .SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.Live).ToList();

        static bool Contains(Collider2D c, Vector2 p)
        {
            var (min, max) = c.Box();
            return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y;
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask) => Colliders(layerMask).LastOrDefault(c => Contains(c, point));

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Colliders(layerMask).Where(c =>
            {
                var (min, max) = c.Box();
                float dx = Mathf.Clamp(point.x, min.x, max.x) - point.x, dy = Mathf.Clamp(point.y, min.y, max.y) - point.y;
                return dx * dx + dy * dy <= radius * radius;
            }).ToArray();

        /// <summary>With zero distance this is a point test, as the scripts use it.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) =>
            new RaycastHit2D { collider = OverlapPoint(origin, ~0) };

        internal static void Step(float dt)
        {
            foreach (GameObject o in Engine.objects.ToList())
            {
                Rigidbody2D body = o.GetComponent<Rigidbody2D>();
                if (body && body.simulated && o.activeInHierarchy) o.transform.position += (Vector3)(body.velocity * dt);
            }
            List<Collider2D> all = Colliders(~0).ToList();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>(new SamePair());
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    // Any two overlapping colliders on different objects count when one is a
                    // trigger. Unity also needs a Rigidbody2D on one of them before it sends
                    // trigger messages.
                    if ((!a.isTrigger && !b.isTrigger) || a.gameObject == b.gameObject) continue;
                    var (amin, amax) = a.Box();
                    var (bmin, bmax) = b.Box();
                    if (amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y) now.Add((a, b));
                }
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToList())
            {
                Engine.SendTo(pair.Item1.gameObject, "OnTriggerEnter2D", pair.Item2);
                Engine.SendTo(pair.Item2.gameObject, "OnTriggerEnter2D", pair.Item1);
            }
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList())
            {
                Engine.SendTo(pair.Item1.gameObject, "OnTriggerExit2D", pair.Item2);
                Engine.SendTo(pair.Item2.gameObject, "OnTriggerExit2D", pair.Item1);
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        internal static void Clear() => touching.Clear();
    }
}

namespace UnityEngine.Rendering
{
    public sealed class SortingGroup : Behaviour
    {
        public int sortingOrder { get; set; }
    }
}
