// Stand-in for the engine's physics (UnityEngine): box colliders and raycasts straight into the screen.
using UnityStub;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public Bounds bounds
        {
            get { return new Bounds(transform.position + Vector3.Scale(center, transform.lossyScale), Vector3.Scale(size, transform.lossyScale)); }
        }

        internal override void OnAdded()
        {
            var sprite = GetComponent<SpriteRenderer>();
            if (sprite == null || sprite.sprite == null) return;
            center = sprite.sprite.bounds.center;
            size = sprite.sprite.bounds.size + new Vector3(0, 0, 0.2f);
        }
    }

    public class BoxCollider : Collider
    {
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);

        public Bounds bounds
        {
            get { return new Bounds(transform.position + Vector3.Scale(offset, transform.lossyScale), Vector3.Scale(size, transform.lossyScale)); }
        }

        internal override void OnAdded()
        {
            var sprite = GetComponent<SpriteRenderer>();
            if (sprite == null || sprite.sprite == null) return;
            offset = sprite.sprite.bounds.center;
            size = sprite.sprite.bounds.size;
        }
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;

        public Transform transform
        {
            get { return collider.transform; }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;

        public Transform transform
        {
            get { return collider.transform; }
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            // Direction and maxDistance are ignored here: Engine.Hit looks only at the ray origin,
            // which also becomes point, while Unity casts along the ray and reports the surface
            // point hit.
            var hit = Engine.Hit(ray.origin, c => c is Collider && ((Collider) c).enabled);
            if (hit == null) return false;
            hitInfo.collider = hit.GetComponent<Collider>();
            hitInfo.point = ray.origin;
            return true;
        }
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            // Direction and distance are likewise ignored here and point is the origin, unlike
            // Unity.
            var hit = Engine.Hit(origin, c => c is Collider2D && ((Collider2D) c).enabled && (layerMask & (1 << c.gameObject.layer)) != 0);
            return hit == null ? new RaycastHit2D() : new RaycastHit2D {collider = hit.GetComponent<Collider2D>(), point = origin};
        }
    }
}
