// Stand-in for the engine's UI (Text, Slider, InputField, Button) and its event system, which has no
// current instance here: without a renderer there is nothing for a pointer to hit.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
        public bool resizeTextForBestFit;
    }

    public class Slider : Behaviour
    {
        private float _value;

        // Held between its minimum 0 and maximum 1.
        public float value
        {
            get { return _value; }
            set { _value = Math.Clamp(value, 0, 1); }
        }
    }

    public class InputField : Behaviour
    {
        public string text = string.Empty;
        public Text textComponent;
    }

    public struct ColorBlock
    {
        public Color normalColor;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public ColorBlock colors = new ColorBlock { normalColor = Color.white };
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current;

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
        }
    }

    public class PointerEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public struct RaycastResult
    {
    }
}
