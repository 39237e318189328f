// Stand-ins for Unity's UI components (Text, Image, Slider, Canvas) and the EventSystem that
// keeps the selected object. Nothing is drawn; they hold their values.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public float fillAmount = 1f;
    }

    public class Slider : MonoBehaviour
    {
        public float value;
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        GameObject selected;

        /// <summary>The first live, enabled event system.</summary>
        public static EventSystem current
        {
            get
            {
                foreach (EventSystem system in Engine.Live<EventSystem>())
                {
                    if (system.enabled)
                    {
                        return system;
                    }
                }
                return null;
            }
        }

        public GameObject currentSelectedGameObject
        {
            get { return selected; }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            this.selected = selected;
        }
    }
}
