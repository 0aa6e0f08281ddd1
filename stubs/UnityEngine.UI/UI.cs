// Stand-in for the engine's UI library (UnityEngine.UI): a Text and a Slider hold their value and print each change.
using UnityStub;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        private string _text = string.Empty;

        public string text
        {
            get { return _text; }
            set
            {
                if (_text == value) return;
                _text = value;
                Engine.Print("[text] " + name + ": " + value);
            }
        }
    }

    public class Slider : MonoBehaviour
    {
        private float _value;

        public float value
        {
            get { return _value; }
            set
            {
                if (_value == value) return;
                _value = value;
                Engine.Print("[slider] " + name + ": " + value.ToString("0.00"));
            }
        }
    }

    public class Button : MonoBehaviour
    {
    }
}
