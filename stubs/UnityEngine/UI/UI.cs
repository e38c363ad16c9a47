// Stand-in for the Unity engine (headless, for running the game's scripts here): UI components (values held, nothing drawn).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class InputField : Behaviour
    {
        public string text = "";
        public SubmitEvent onEndEdit = new SubmitEvent();

        public class SubmitEvent : UnityEvent<string>
        {
        }
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : UnityEvent
        {
        }
    }
}
