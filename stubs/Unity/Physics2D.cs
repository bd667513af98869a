// Stand-in for Unity's UnityEngine.Physics2D, Collider2D and BoxCollider2D: point queries against axis-aligned boxes.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        public Vector2 offset = Vector2.zero;
    }

    public static class Physics2D
    {
        /// <summary>The first enabled BoxCollider2D on an active object whose scaled box holds the point, else null.</summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            // Only BoxCollider2D boxes are tested, using the current transforms and no rotation;
            // Unity's OverlapPoint tests every Collider2D shape, rotated ones included.
            foreach (BoxCollider2D box in Object.FindObjectsOfType<BoxCollider2D>())
            {
                if (box.enabled && Holds(box, point))
                {
                    return box;
                }
            }
            return null;
        }

        private static bool Holds(BoxCollider2D box, Vector2 point)
        {
            float scaleX = 1f;
            float scaleY = 1f;
            for (Transform t = box.transform; t != null; t = t.parent)
            {
                scaleX *= t.localScale.x;
                scaleY *= t.localScale.y;
            }
            Vector3 position = box.transform.position;
            float centreX = position.x + box.offset.x * scaleX;
            float centreY = position.y + box.offset.y * scaleY;
            float halfWidth = System.Math.Abs(box.size.x * scaleX) / 2f;
            float halfHeight = System.Math.Abs(box.size.y * scaleY) / 2f;
            return System.Math.Abs(point.x - centreX) <= halfWidth && System.Math.Abs(point.y - centreY) <= halfHeight;
        }
    }
}
