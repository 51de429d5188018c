// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems): images, texts and buttons keep
// what the game sets; nothing is drawn. The host delivers touches and button presses.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1);
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        float fill = 1f;

        /// <summary>
        /// Clamped to 0..1.
        /// </summary>
        public float fillAmount
        {
            get => fill;
            set => fill = System.Math.Clamp(value, 0f, 1f);
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
    }
}
