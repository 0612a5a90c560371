// Stands in for the Unity engine (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems), which can't
// run here: UI components that keep what they show, and the events that a user's change sets off.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    // hands pointer and key events to the UI: here the host sends them itself
    public class EventSystem : MonoBehaviour
    {
    }

    // turns the mouse and keys into the EventSystem's events: here the host sends them itself
    public class StandaloneInputModule : MonoBehaviour
    {
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    // finds the UI under the mouse for the EventSystem: here the host names the object itself
    public class GraphicRaycaster : MonoBehaviour
    {
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        [SerializeField] float m_Value;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get => m_Value;
            set
            {
                // Unity's Slider clamps the value to its range (0 to 1 by default) first; this
                // stub never clamps.
                if (m_Value != value)
                {
                    m_Value = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class Dropdown : Behaviour
    {
        public class OptionData
        {
            public string text;
            public Sprite image;

            public OptionData()
            {
            }

            public OptionData(string text, Sprite image)
            {
                this.text = text;
                this.image = image;
            }
        }

        [SerializeField] int m_Value;
        public List<OptionData> options = new List<OptionData>();
        public Text captionText;
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        // choosing an option shows it in the caption, then tells the listeners
        public int value
        {
            get => m_Value;
            set
            {
                if (m_Value == value)
                {
                    return;
                }
                // An index past the options throws here; Unity's Dropdown clamps it first.
                m_Value = value;
                if (captionText != null)
                {
                    captionText.text = options[value].text;
                }
                onValueChanged.Invoke(value);
            }
        }
    }
}
