// Engine stand-in (Unity is not rebuilt): the camera, colliders, rays and rigid bodies. No physics simulation:
// forces change a body's velocity as one physics step would, and the host sends the collisions.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>
        /// Unlike Unity, whose Camera.main is the first enabled camera tagged MainCamera, this stub
        /// takes the first enabled camera on any active object and ignores tags.
        /// </summary>
        public static Camera main => Engine.objects.Where(o => !o.destroyed && o.activeInHierarchy)
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        float TanHalf => (float)Math.Tan(fieldOfView * Math.PI / 360);
        float Aspect => (float)Screen.width / Screen.height;

        // The camera-space direction (z = 1) through a screen point.
        Vector3 Through(Vector3 p) => new Vector3((p.x / Screen.width * 2 - 1) * TanHalf * Aspect, (p.y / Screen.height * 2 - 1) * TanHalf, 1);

        public Ray ScreenPointToRay(Vector3 p) => new Ray(transform.position, transform.rotation * Through(p));
        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + transform.rotation * (Through(p) * p.z);

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3((v.x / (v.z * TanHalf * Aspect) + 1) / 2 * Screen.width, (v.y / (v.z * TanHalf) + 1) / 2 * Screen.height, v.z);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Raycast(ray.origin, ray.direction, out hit, maxDistance);

        /// <summary>
        /// Only enabled SphereColliders can be hit in this stub, while Unity's raycast also hits
        /// box, mesh and other collider types and can filter by a layer mask.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity)
        {
            hit = new RaycastHit();
            Vector3 d = direction.normalized;
            float best = maxDistance;
            foreach (GameObject o in Engine.objects.Where(o => !o.destroyed && o.activeInHierarchy))
                foreach (SphereCollider s in o.components.OfType<SphereCollider>().Where(s => s.enabled && !s.destroyed))
                {
                    Vector3 scale = s.transform.lossyScale;
                    float r = s.radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
                    Vector3 toCenter = s.transform.TransformPoint(s.center) - origin;
                    float along = Vector3.Dot(toCenter, d);
                    float miss = Vector3.Dot(toCenter, toCenter) - along * along;
                    if (miss > r * r) continue;
                    float t = along - (float)Math.Sqrt(r * r - miss);
                    if (t < 0 || t > best) continue;
                    best = t;
                    hit = new RaycastHit { transform = s.transform, point = origin + d * t, distance = t };
                }
            return hit.transform != null;
        }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public bool isKinematic;
        public Vector3 velocity, angularVelocity;
        bool sleeping = true;

        public void WakeUp() => sleeping = false;
        public bool IsSleeping() => sleeping;

        Vector3 Change(Vector3 v, ForceMode mode) => mode switch
        {
            ForceMode.Force => v * Time.fixedDeltaTime / mass,
            ForceMode.Acceleration => v * Time.fixedDeltaTime,
            ForceMode.Impulse => v / mass,
            _ => v,
        };

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            sleeping = false;
            velocity += Change(force, mode);
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            sleeping = false;
            angularVelocity += Change(torque, mode);
        }

        /// <summary>
        /// upwardsModifier is ignored in this stub, while Unity uses it to move the apparent
        /// explosion point down so that the push also lifts the body.
        /// </summary>
        public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier)
        {
            Vector3 away = transform.position - position;
            if (away.magnitude > radius) return;
            AddForce(away.normalized * force * (1 - away.magnitude / radius));
        }
    }

    public class Joint : Component
    {
        public Vector3 anchor;
    }

    public class HingeJoint : Joint
    {
        public Vector3 connectedAnchor;
    }

    public class ConfigurableJoint : Joint { }

    public class Collision
    {
        public Vector3 relativeVelocity { get; }
        public Collision(Vector3 relativeVelocity) { this.relativeVelocity = relativeVelocity; }
    }
}
