// Stand-in for UnityEngine's Component, Behaviour, MonoBehaviour and the plain built-in components
// the scripts use (Collider, CharacterController, Camera, Animator, AudioSource). No physics,
// rendering, animation or audio: each keeps only the state the scripts set and read.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        internal bool awoken, enableNotified, started;

        public Transform transform => gameObject.transform;

        public new string name { get => gameObject.name; set => gameObject.name = value; }

        public string tag => gameObject.tag;

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public Component GetComponent(Type type) => gameObject.GetComponent(type);

        internal virtual Component CloneFor(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            copy.awoken = copy.enableNotified = copy.started = false;
            return copy;
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class Collider : Component { }

    /// <summary>
    /// There is no collision world: the ground is the height the controller was last placed at.
    /// Move never takes it below that height, and isGrounded says whether it stands there.
    /// </summary>
    public class CharacterController : Collider
    {
        float groundY;
        Vector3? lastPosition;

        public bool isGrounded => transform.position.y <= Ground() + 0.0001f;

        /// <summary>
        /// A position set other than through Move becomes the new ground, unlike Unity, where
        /// isGrounded comes from collisions in the last Move.
        /// </summary>
        float Ground()
        {
            Vector3 position = transform.position;
            if (lastPosition == null || !Same(lastPosition.Value, position))
            {
                groundY = position.y;
                lastPosition = position;
            }
            return groundY;
        }

        static bool Same(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;

        public void Move(Vector3 motion)
        {
            float ground = Ground();
            Vector3 target = transform.position + motion;
            if (target.y < ground) target.y = ground;
            transform.position = target;
            lastPosition = transform.position;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindWithTag("MainCamera");
                return go ? go.GetComponent<Camera>() : null;
            }
        }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, int> integers = new Dictionary<string, int>();
        HashSet<string> triggers = new HashSet<string>();

        public void SetInteger(string name, int value) => integers[name] = value;

        public int GetInteger(string name) => integers.TryGetValue(name, out int value) ? value : 0;

        /// <summary>
        /// A set trigger is never cleared in this stub, unlike Unity, which clears it once a
        /// transition uses it.
        /// </summary>
        public void SetTrigger(string name) => triggers.Add(name);

        public bool GetBool(string name) => triggers.Contains(name);

        internal override Component CloneFor(GameObject owner)
        {
            var copy = (Animator)base.CloneFor(owner);
            copy.integers = new Dictionary<string, int>(integers);
            copy.triggers = new HashSet<string>(triggers);
            return copy;
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop, unlike Unity, where it turns false when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }
}
