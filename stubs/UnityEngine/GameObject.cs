// Stand-in for UnityEngine.GameObject: components, activation, tags, tag search and SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Engine.SceneData scene;

        public GameObject(string name) : this(name, Engine.activeScene) { }

        internal GameObject(string name, Engine.SceneData scene)
        {
            this.name = name;
            this.scene = scene;
            components.Add(new Transform { gameObject = this });
            Engine.allObjects.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public GameObject gameObject => this;

        public string tag { get; set; } = "Untagged";

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (wasActive && !activeInHierarchy)
                Engine.Deactivated(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transform;
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => components.Find(c => type.IsInstanceOfType(c));

        public static GameObject FindWithTag(string tag)
        {
            foreach (Engine.SceneData scene in new[] { Engine.activeScene, Engine.persistentScene })
                foreach (GameObject go in Engine.allObjects)
                    if (go.scene == scene && !go.destroyed && go.activeInHierarchy && go.tag == tag)
                        return go;
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);

        /// <summary>Calls the named method, private ones included, on every script of an active object.</summary>
        public void SendMessage(string methodName, object value)
        {
            if (!activeInHierarchy) return;
            foreach (Component component in components.ToArray())
            {
                MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                // Objects with no matching method are passed over silently, unlike Unity, whose
                // default SendMessage logs an error when nothing receives it.
                if (method != null)
                    method.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }

        internal void MoveToScene(Engine.SceneData target)
        {
            scene = target;
            foreach (Transform child in transform.children)
                child.gameObject.MoveToScene(target);
        }
    }
}
