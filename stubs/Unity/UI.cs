// Stand-in for Unity's UnityEngine.UI (Graphic, Text, Image, InputField): UI elements that keep their state for the host to print.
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

    public class Image : Graphic
    {
        private float fillAmountValue = 1f;

        public Sprite sprite;

        /// <summary>Host: whether fillAmount was set, as on a filled image.</summary>
        public bool fillSet { get; private set; }

        /// <summary>Kept within 0 and 1.</summary>
        public float fillAmount
        {
            get { return fillAmountValue; }
            set
            {
                fillAmountValue = System.Math.Clamp(value, 0f, 1f);
                fillSet = true;
            }
        }
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }
}
