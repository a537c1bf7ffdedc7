// Stand-in for Unity's UI package (UnityEngine.UI): the controls the scripts and scenes use. Setting
// a value to a new one calls onValueChanged, as a click does.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// Holds the controls' values and events; unlike Unity's Dropdown, which clamps value into its
    /// option list, this one stores any index, even with no options, and passes it to
    /// onValueChanged.
    /// </summary>
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : UnityEvent
        {
        }
    }

    public class Toggle : Selectable
    {
        bool on;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value)
                    return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }

        public class ToggleEvent : UnityEvent<bool>
        {
        }
    }

    public class Slider : Selectable
    {
        float current;
        public float minValue, maxValue = 1;
        public SliderEvent onValueChanged = new SliderEvent();

        public float value
        {
            get => current;
            set
            {
                value = Mathf.Clamp(value, minValue, maxValue);
                if (current == value)
                    return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }

        public class SliderEvent : UnityEvent<float>
        {
        }
    }

    public class Dropdown : Selectable
    {
        int current;
        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();

        public int value
        {
            get => current;
            set
            {
                if (current == value)
                    return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }

        public class OptionData
        {
            public string text;

            public OptionData(string text) => this.text = text;
        }

        public class DropdownEvent : UnityEvent<int>
        {
        }
    }
}
