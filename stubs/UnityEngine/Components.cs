// Stand-in for the Unity engine's built-in components and assets (UnityEngine.Material, Renderer,
// Camera, Physics, Rigidbody, audio, Animator, ParticleSystem, Light and the rest), UnityEngine.UI's
// Text and UnityEngine.VR's VRSettings and InputTracking: no rendering and no sound; each keeps its
// state, and the camera, raycasts and rigidbodies do their maths.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Mesh : Object { }
    public class Texture : Object { }

    public class Material : Object
    {
        internal Dictionary<string, Color> colors = new Dictionary<string, Color>();
        internal Dictionary<string, float> floats = new Dictionary<string, float>();
        internal HashSet<string> keywords = new HashSet<string>();

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetColor(string property, Color value) => colors[property] = value;
        public Color GetColor(string property) => colors.TryGetValue(property, out Color c) ? c : default;
        public void SetFloat(string property, float value) => floats[property] = value;
        public float GetFloat(string property) => floats.TryGetValue(property, out float f) ? f : 0;
        public bool HasProperty(string property) => colors.ContainsKey(property) || floats.ContainsKey(property);
        public void EnableKeyword(string keyword) => keywords.Add(keyword);

        internal Material Copy() => new Material
        {
            name = name + " (Instance)",
            colors = new Dictionary<string, Color>(colors),
            floats = new Dictionary<string, float>(floats),
            keywords = new HashSet<string>(keywords)
        };

        public override string ToString() =>
            string.Join(" ", new[] { name }.Concat(colors.Select(p => p.Key + "=" + p.Value)).Concat(floats.Select(p => p.Key + "=" + p.Value.ToString("0.###"))));
    }

    public class Renderer : Behaviour
    {
        public Material sharedMaterial;
        public int lightmapIndex = -1;
        public Vector4 lightmapScaleOffset;
        bool ownMaterial;

        /// <summary>As in Unity, the first read gives the renderer its own copy.</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial) sharedMaterial = sharedMaterial == null ? new Material() : sharedMaterial.Copy();
                ownMaterial = true;
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                ownMaterial = false;
            }
        }

        internal override void OnCopy() => ownMaterial = false;

        /// <summary>In front of Camera.main and on the screen.</summary>
        public bool isVisible
        {
            get
            {
                Camera c = Camera.main;
                if (c == null || !enabled || !go.activeInHierarchy) return false;
                Vector3 p = c.WorldToScreenPoint(transform.position);
                return p.z > 0 && p.x >= 0 && p.x <= c.pixelWidth && p.y >= 0 && p.y <= c.pixelHeight;
            }
        }
    }

    public class SpriteRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        /// <summary>
        /// Only blend shape 0 exists here, so any other index fails, while in Unity a renderer has
        /// as many as its mesh.
        /// </summary>
        public float[] blendShapeWeights = new float[1];
        public void SetBlendShapeWeight(int index, float value) => blendShapeWeights[index] = value;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public Color backgroundColor;
        static Camera cached;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                if (cached == null || !cached.go.activeInHierarchy || cached.go.tag != "MainCamera")
                    cached = Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
                return cached;
            }
        }

        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        float focal => pixelHeight / 2f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        /// <summary>Pixels from the bottom left, and z the depth along the view; points behind give z below 0.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3(pixelWidth / 2f + l.x * focal / l.z, pixelHeight / 2f + l.y * focal / l.z, l.z);
        }

        public Ray ScreenPointToRay(Vector3 p) =>
            new Ray(transform.position, (transform.rotation * new Vector3((p.x - pixelWidth / 2f) / focal, (p.y - pixelHeight / 2f) / focal, 1)).normalized);
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Transform transform;
        public float distance;
    }

    public class Collider : Component { }

    public static class Physics
    {
        /// <summary>Each Collider is a sphere of radius 0.5 times its largest scale; a ray that starts inside one misses it.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit { distance = Mathf.Infinity };
            foreach (Collider c in Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()))
            {
                Vector3 s = c.transform.lossyScale, oc = ray.origin - c.transform.position;
                float r = 0.5f * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
                float b = Vector3.Dot(oc, ray.direction), disc = b * b - Vector3.Dot(oc, oc) + r * r;
                if (disc < 0) continue;
                float d = -b - (float)Math.Sqrt(disc);
                if (d > 0 && d < hit.distance) hit = new RaycastHit { transform = c.transform, distance = d };
            }
            return hit.transform != null;
        }
    }

    public enum ForceMode { Force, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1, drag;
        public bool useGravity = true;

        public Vector3 position { get => transform.position; set => transform.position = value; }
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            velocity += mode == ForceMode.VelocityChange ? force : force * (Time.deltaTime / mass);
        public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));
        public void AddRelativeForce(Vector3 force) => AddForce(transform.rotation * force);
        public void AddTorque(Vector3 torque) => angularVelocity += torque * (Time.deltaTime / mass);

        internal override void Simulate(float dt)
        {
            if (useGravity) velocity += new Vector3(0, -9.81f * dt, 0);
            velocity = velocity * Mathf.Clamp01(1 - drag * dt);
            transform.position += velocity * dt;
            if (angularVelocity.magnitude > 0)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * Mathf.Rad2Deg * dt, angularVelocity) * transform.rotation;
        }
    }

    public class CharacterController : Component
    {
        /// <summary>
        /// Moves by the full motion with no collision and returns nothing, unlike Unity, which
        /// stops at colliders and returns collision flags.
        /// </summary>
        public void Move(Vector3 motion) => transform.position += motion;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip, oneShot;
        public float volume = 1, pitch = 1, time;
        public bool loop, isPlaying;
        /// <summary>
        /// isPlaying stays true until Stop, unlike Unity, where it turns false when a clip that
        /// does not loop ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        /// <summary>
        /// volumeScale is ignored and only the clip is kept, while Unity plays it at the source's
        /// volume times that scale.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) => oneShot = clip;
    }

    public class AudioLowPassFilter : Behaviour
    {
        public float cutoffFrequency = 5000;
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        public string state;
        /// <summary>
        /// Only the state name is kept; layer and normalizedTime are ignored, where Unity starts
        /// the state at that layer and point in time.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) => state = stateName;
    }

    /// <summary>Emits one particle a frame while emission is on, up to 1000; `inspect` shows each one's rotation.</summary>
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public float rotation;
            public override string ToString() => rotation.ToString("0.###");
        }

        public bool enableEmission = true;
        public List<Particle> particles = new List<Particle>();

        public int GetParticles(Particle[] buffer)
        {
            int n = Math.Min(buffer.Length, particles.Count);
            particles.CopyTo(0, buffer, 0, n);
            return n;
        }
        public void SetParticles(Particle[] buffer, int size) => particles = buffer.Take(size).ToList();
        internal override void OnCopy() => particles = new List<Particle>();
        internal override void Simulate(float dt)
        {
            if (enableEmission && particles.Count < 1000) particles.Add(new Particle());
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1, range = 10;
    }

    public class LensFlare : Behaviour
    {
        public Color color;
        public float brightness = 1;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
        public Color color = Color.white;
        /// <summary>Takes the target colour at once (there is no rendering to tween).</summary>
        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) => color = targetColor;
    }
}

namespace UnityEngine.VR
{
    public enum VRDeviceType { None }

    /// <summary>There is no headset.</summary>
    public static class VRSettings
    {
        public static VRDeviceType loadedDevice => VRDeviceType.None;
    }

    public static class InputTracking
    {
        public static void Recenter() { }
    }
}
