// A stand-in for the Unity engine: 2D colliders as boxes in the world, and a ray cast that finds
// the boxes holding a point.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        internal virtual bool Contains(Vector2 point)
        {
            return false;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        public Vector2 center = Vector2.zero;

        /// <summary>The box, moved and scaled by the transform, holds the point.</summary>
        internal override bool Contains(Vector2 point)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 middle = transform.position + Vector3.Scale(scale, center);
            return Mathf.Abs(point.x - middle.x) <= Mathf.Abs(size.x * scale.x) * 0.5f
                && Mathf.Abs(point.y - middle.y) <= Mathf.Abs(size.y * scale.y) * 0.5f;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>Every running collider whose box holds the ray's origin, nearest to the camera (lowest z) first.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (GameObject go in EngineLoop.Objects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component component in go.m_components)
                {
                    Collider2D collider = component as Collider2D;
                    if (collider != null && collider.enabled && collider.Contains(origin))
                    {
                        hits.Add(new RaycastHit2D { collider = collider });
                    }
                }
            }
            hits.Sort((a, b) => a.collider.transform.position.z.CompareTo(b.collider.transform.position.z));
            return hits.ToArray();
        }
    }
}
