// Stand-in for the Unity engine's built-in components: Transform and RectTransform, Camera,
// physics (Rigidbody, SphereCollider, CircleCollider2D, Collision) and, with nothing drawn or
// heard, Renderer, ParticleSystem, AudioSource and Animator.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>World position is the parent's plus the local position scaled by the parent's lossy scale; rotation moves no children.</summary>
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Quaternion rotation
        {
            get { return localRotation; }
            set { localRotation = value; }
        }

        public Vector3 lossyScale => parent is null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            get { return parent is null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
            set { localPosition = parent is null ? value : Divide(value - parent.position, parent.lossyScale); }
        }

        /// <summary>Setting it keeps the world position and scale.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position, scale = lossyScale;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
                localScale = value is null ? scale : Divide(scale, value.lossyScale);
            }
        }

        public Transform root => parent is null ? this : parent.root;
        public Transform GetChild(int index) => children[index];

        private static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
    }

    public class RectTransform : Transform
    {
    }

    /// <summary>Looks along +z from its position; screen points by plain perspective.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        private float Focal => Screen.height / 2f / (float)Math.Tan(fieldOfView * Math.PI / 360);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(Screen.width / 2f + d.x * Focal / d.z, Screen.height / 2f + d.y * Focal / d.z, d.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            var d = new Vector3((position.x - Screen.width / 2f) / Focal, (position.y - Screen.height / 2f) / Focal, 1);
            return new Ray { origin = transform.position, direction = d.normalized };
        }
    }

    /// <summary>Moves by its velocity each frame, with gravity when used, unless kinematic.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;
    }

    /// <summary>Centred on its object, the radius scaled by the largest lossy scale.</summary>
    public class SphereCollider : Component
    {
        public float radius = 0.5f;

        internal float Radius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public class CircleCollider2D : Behaviour
    {
        public float radius = 0.5f;

        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(2 * radius * Math.Abs(s.x), 2 * radius * Math.Abs(s.y), 0));
            }
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;

        internal Collision(GameObject other, Vector3 point)
        {
            gameObject = other;
            contacts = new[] { new ContactPoint { point = point } };
        }
    }

    public class Material
    {
        public int renderQueue = 2000;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = { new Material() };
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }
    }

    /// <summary>Clips are blank: a sound that does not loop ends with the frame after the one it started in.</summary>
    public class AudioSource : Behaviour
    {
        public bool loop;
        private bool playing;
        private int startFrame;

        public bool isPlaying => playing && (loop || Player.frameCount <= startFrame + 1);

        public void Play()
        {
            playing = true;
            startFrame = Player.frameCount;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    /// <summary>Keeps the name of the last state played.</summary>
    public class Animator : Behaviour
    {
        public string state;

        public void Play(string stateName)
        {
            state = stateName;
        }
    }
}
