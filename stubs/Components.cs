// Stand-in for the Unity engine: rendering, physics, sound and animation components. They draw,
// simulate and play nothing; what a player would see or hear is printed, one line each. Not the engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        private Color tint = new Color(1, 1, 1);

        public Material(Shader shader) => name = shader.name;

        public Color color
        {
            get => tint;
            set { tint = value; Engine.Show($"colour {name}: {value}"); }
        }
    }

    public class Renderer : Component
    {
        private Material shown;

        public Material material
        {
            get => shown;
            set
            {
                shown = value;
                Engine.Show(this is LineRenderer line ? $"line {name}: {line.GetPosition(0)} to {line.GetPosition(1)}" : $"material {name}: {value.name}");
            }
        }
    }

    public class LineRenderer : Renderer
    {
        private readonly Vector3[] positions = new Vector3[2];

        public bool useWorldSpace;
        public Color startColor, endColor;
        public float widthMultiplier = 1f;

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag;
        public bool freezeRotation;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class Collision
    {
        public Collider collider { get; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
        public float distance { get; internal set; }
    }

    public class Camera : Component
    {
        public Ray ViewportPointToRay(Vector3 position) => new Ray(transform.position, transform.forward);
    }

    public static class Physics
    {
        // The ray hits what the host aims the crosshair at, when it is active and its collider,
        // if it has one, is enabled.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            GameObject aimed = Engine.Aimed;
            if (aimed == null || !aimed.activeInHierarchy || aimed.GetComponent<Collider>()?.enabled == false)
                return false;
            hitInfo = new RaycastHit { transform = aimed.transform, distance = Vector3.Distance(ray.origin, aimed.transform.position) };
            return true;
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        public void Play() => Engine.Show($"sound {clip?.name}");
    }

    public class Animator : Component
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public float speed = 1f;

        public void SetTrigger(string name) => Engine.Show($"animation {this.name}: {name}");
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0f;
        public void Play(string stateName, int layer, float normalizedTime) =>
            Engine.Show($"animation {name}: play {stateName} at {normalizedTime}");
    }

    public enum WrapMode { Default, Once, Loop, PingPong }

    public class Animation : Component
    {
        public WrapMode wrapMode;

        public void Play() => Engine.Show($"animation {name}: play {wrapMode}");
        public void Stop() => Engine.Show($"animation {name}: stop");
    }
}
