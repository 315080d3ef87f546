// Stand-in for the Unity engine, not the engine itself: the values, assets and components that the game's
// scripts use. Nothing is drawn or heard; each keeps the state that the scripts set.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public static Vector3 zero => new Vector3(0, 0, 0);

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    // Rotations are not kept: nothing here is drawn.
    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1, 0, 0, 1);
        public static Color green => new Color(0, 1, 0, 1);
        public static Color white => new Color(1, 1, 1, 1);
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Color color = Color.white;

        public void SetFloat(string name, float value) => floats[name] = value;

        public float GetFloat(string name) => floats.GetValueOrDefault(name);
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = clip != null;
    }

    public class ParticleSystem : Component
    {
        public float startSize = 1;
    }

    public class Renderer : Component
    {
        Material instance;

        // Each renderer gets its own material, so colouring one block leaves the prefab as it was.
        public Material material
        {
            get => instance ??= new Material();
            set => instance = value;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
    }

    public class MeshCollider : Collider
    {
    }

    // What a behaviour's OnCollisionEnter and OnCollisionExit are told of the object that the ball touches.
    public class Collision
    {
        public Collision(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }

        public GameObject gameObject { get; }
        public Collider collider => gameObject.GetComponent<Collider>();
    }
}
