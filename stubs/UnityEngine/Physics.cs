// Stands in for Unity's physics: box colliders, Rigidbody and Physics.Raycast.
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class Rigidbody : Component
    {
        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float nearest = float.PositiveInfinity;
            foreach (var collider in PlayerLoop.gameObjects.SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled))
            {
                // Every collider is an axis-aligned box centred on its transform and sized by
                // localScale, ignoring rotation; Unity uses the collider's own shape and full
                // world transform.
                Vector3 centre = collider.transform.position, size = collider.transform.localScale;
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                int axis = 0;
                for (int i = 0; i < 3; i++)
                {
                    float min = (centre[i] - size[i] / 2 - ray.origin[i]) / ray.direction[i];
                    float max = (centre[i] + size[i] / 2 - ray.origin[i]) / ray.direction[i];
                    if (float.IsNaN(min) || float.IsNaN(max))
                        min = max = float.NegativeInfinity;
                    if (min > max)
                        (min, max) = (max, min);
                    if (min > enter)
                    {
                        enter = min;
                        axis = i;
                    }
                    exit = System.Math.Min(exit, max);
                }
                if (enter < 0 || enter > exit || enter >= nearest)
                    continue;
                nearest = enter;
                float[] normal = new float[3];
                normal[axis] = ray.direction[axis] > 0 ? -1 : 1;
                hitInfo.collider = collider;
                hitInfo.point = ray.origin + enter * ray.direction;
                hitInfo.normal = new Vector3(normal[0], normal[1], normal[2]);
            }
            return hitInfo.collider != null;
        }
    }
}
