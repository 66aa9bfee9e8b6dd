// Stand-in for UnityEngine.UI and UnityEngine.Events: buttons, toggles, texts and images keep their
// state; a click is onClick.Invoke(). Sprite is a blank placeholder (no art is loaded).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine
{
    public class Sprite : Object { }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public UnityEvent onClick { get; private set; } = new UnityEvent();

        internal override Component CloneFor(GameObject owner)
        {
            var copy = (Button)base.CloneFor(owner);
            // The copy starts with no listeners, as in Unity, where listeners added by AddListener
            // are not copied by Instantiate; editor-set listeners are not modelled.
            copy.onClick = new UnityEvent();
            return copy;
        }
    }

    public class Toggle : MonoBehaviour
    {
        bool value;

        public UnityEvent<bool> onValueChanged { get; private set; } = new UnityEvent<bool>();

        /// <summary>Setting a new value fires onValueChanged with it.</summary>
        public bool isOn
        {
            get => value;
            set
            {
                if (this.value == value) return;
                this.value = value;
                onValueChanged.Invoke(value);
            }
        }

        internal override Component CloneFor(GameObject owner)
        {
            var copy = (Toggle)base.CloneFor(owner);
            copy.onValueChanged = new UnityEvent<bool>();
            return copy;
        }
    }

    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
    }
}
