// The host's side of the engine stand-in: what the engine itself would do around the scripts.
// Registers scene builders (scene files are not written), runs frames, holds the input devices and
// offers the help a scene file gives: unset object fields filled with new objects.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Forgets every object, scene and routine, and keeps PlayerPrefs in the given file.</summary>
        public static void Reset(string playerPrefsFile)
        {
            Engine.Reset();
            PlayerPrefs.FilePath = playerPrefsFile;
            Input.axes.Clear();
            Input.buttons.Clear();
            Input.keys.Clear();
            Application.quitRequested = false;
        }

        public static void RegisterScene(string name, Action build) => Engine.sceneBuilders[name] = build;

        public static void Frame(float deltaTime = 1f / 60f) => Engine.Frame(deltaTime);

        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += deltaTime) Engine.Frame(deltaTime);
        }

        /// <summary>Makes an object a prefab asset: out of every scene, copied only by Instantiate.</summary>
        public static GameObject MakeAsset(GameObject go)
        {
            go.transform.SetParentInternal(null);
            go.MoveToScene(null);
            return go;
        }

        /// <summary>
        /// Fills the component's unset public GameObject/Component fields with new objects named
        /// after the field, placed under parent (or at the scene's root).
        /// </summary>
        public static T Fill<T>(T component, Transform parent = null) where T : Component
        {
            foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (field.GetValue(component) is Object existing && existing) continue;
                bool isObject = field.FieldType == typeof(GameObject);
                if (!isObject && !typeof(Component).IsAssignableFrom(field.FieldType)) continue;
                var go = new GameObject(field.Name);
                if (parent != null) go.transform.SetParent(parent, false);
                field.SetValue(component, isObject ? go : go.AddComponent(field.FieldType));
            }
            return component;
        }

        /// <summary>The objects of the loaded scene and the kept ones, in creation order.</summary>
        public static IEnumerable<GameObject> SceneObjects() =>
            Engine.allObjects.Where(g => !g.destroyed && (g.scene == Engine.activeScene || g.scene == Engine.persistentScene)).ToList();

        public static void SetAxis(string axisName, float value) => Input.axes[axisName] = value;

        public static void SetButton(string buttonName, bool held)
        {
            if (held) Input.buttons.Add(buttonName); else Input.buttons.Remove(buttonName);
        }

        public static void SetKey(KeyCode key, bool held)
        {
            if (held) Input.keys.Add(key); else Input.keys.Remove(key);
        }
    }
}
