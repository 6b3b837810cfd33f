// Stand-in for the Unity engine (see README.md): bodies, colliders, raycasts and the camera, with no
// physics simulation: a body moves only where a script puts it.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        /// <summary>
        /// Moves at once; Unity moves a kinematic body to the target during the next physics step.
        /// </summary>
        public void MovePosition(Vector3 target) => transform.position = target;

        /// <summary>Nothing is simulated, so a force moves nothing.</summary>
        public void AddForce(Vector3 force) { }
    }

    public class ConfigurableJoint : Component
    {
        public Rigidbody connectedBody;
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;

        /// <summary>The distance along the ray to where it enters, or -1 for a miss.</summary>
        internal abstract float Hit(Ray ray);
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override float Hit(Ray ray)
        {
            // No center offset, and no scaling of the radius by the object's scale; Unity's
            // SphereCollider applies both.
            Vector3 toOrigin = ray.origin - transform.position;
            float b = Vector3.Dot(toOrigin, ray.direction);
            float disc = b * b - Vector3.Dot(toOrigin, toOrigin) + radius * radius;
            if (disc < 0) return -1;
            float near = -b - MathF.Sqrt(disc), far = -b + MathF.Sqrt(disc);
            // A ray that starts inside the sphere hits at distance 0 here, and so does one inside
            // a box, because enter starts at 0; Unity's raycast does not report colliders that the
            // ray starts inside.
            return near >= 0 ? near : far >= 0 ? 0 : -1;
        }
    }

    /// <summary>Axis-aligned about its object's position.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        internal override float Hit(Ray ray)
        {
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] c = { transform.position.x, transform.position.y, transform.position.z }, s = { size.x, size.y, size.z };
            float enter = 0, exit = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float min = c[i] - s[i] / 2, max = c[i] + s[i] / 2;
                if (d[i] == 0)
                {
                    if (o[i] < min || o[i] > max) return -1;
                    continue;
                }
                float t1 = (min - o[i]) / d[i], t2 = (max - o[i]) / d[i];
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            return enter <= exit ? enter : -1;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public static class Physics
    {
        /// <summary>The nearest collider on an active object whose layer is in the mask.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy && (layerMask & 1 << o.layer) != 0))
            {
                foreach (Collider c in o.GetComponents<Collider>())
                {
                    if (c.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore) continue;
                    float t = c.Hit(ray);
                    if (t >= 0 && t <= maxDistance && t < hitInfo.distance)
                    {
                        hitInfo = new RaycastHit { point = ray.origin + ray.direction * t, distance = t, collider = c };
                    }
                }
            }
            return hitInfo.collider != null;
        }
    }

    public struct LayerMask
    {
        /// <summary>The project's layer names, by number, as its settings would hold them.</summary>
        public static readonly string[] layerNames = new string[32];

        public int value;

        public static int NameToLayer(string layerName) => Array.IndexOf(layerNames, layerName);

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    /// <summary>A perspective camera over a screen of a fixed size, pixels from the bottom left.</summary>
    public class Camera : Component
    {
        const float fieldOfView = 60, pixelWidth = 1280, pixelHeight = 720;

        /// <summary>
        /// Takes the first camera on any active object; Unity's Camera.main is the first enabled
        /// camera tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Camera>()).FirstOrDefault();

        float HalfHeight => MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        float HalfWidth => HalfHeight * pixelWidth / pixelHeight;

        public Ray ScreenPointToRay(Vector3 pos)
        {
            var local = new Vector3((pos.x / pixelWidth * 2 - 1) * HalfWidth, (pos.y / pixelHeight * 2 - 1) * HalfHeight, 1);
            return new Ray(transform.position, transform.rotation * local);
        }

        /// <summary>z is the depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((local.x / local.z / HalfWidth + 1) / 2 * pixelWidth, (local.y / local.z / HalfHeight + 1) / 2 * pixelHeight, local.z);
        }
    }
}
