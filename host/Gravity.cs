// Stand-in for gravity (host-only script on the bowl prefabs): Unity's physics is not here.
using System.Linq;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Stands in for gravity, which the engine stand-in does not have: each fixed step the bowl moves
    /// down at a steady speed unless its box, moved down, would overlap a solid (non-trigger) collider
    /// outside itself: a piece, a wall, a pin or the ground under the base.
    /// </summary>
    public class Gravity : MonoBehaviour
    {
        public float speed = 3f;

        void FixedUpdate()
        {
            var (min, max) = GetComponent<BoxCollider2D>().Box();
            float step = speed * Time.deltaTime;
            bool blocked = Engine.objects.Where(o => o.activeInHierarchy && !Inside(o.transform))
                .SelectMany(o => o.components.OfType<Collider2D>()).Any(c =>
                {
                    if (c.isTrigger || !c.Live) return false;
                    var (cmin, cmax) = c.Box();
                    return cmin.x < max.x && min.x < cmax.x && cmin.y < max.y - step && min.y - step < cmax.y;
                });
            if (!blocked) transform.position += new Vector3(0, -step, 0);
        }

        bool Inside(Transform t)
        {
            for (; t != null; t = t.parent) if (t == transform) return true;
            return false;
        }
    }
}
