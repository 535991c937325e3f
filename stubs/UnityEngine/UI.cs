// Stand-in for the Unity engine (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems and
// CanvasGroup): the UI values the scripts set and read, kept as plain values (nothing is drawn), and
// UnityEvent listeners.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        protected readonly List<UnityAction> m_Calls = new List<UnityAction>();

        public void RemoveAllListeners()
        {
            m_Calls.Clear();
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            m_Calls.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            m_Calls.Remove(call);
        }

        /// <summary>Calls the listeners in order; one that throws is logged and the rest still run.</summary>
        public void Invoke()
        {
            foreach (UnityAction call in m_Calls.ToArray())
            {
                try
                {
                    call();
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
    }
}

namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        /// <summary>
        /// An unset material reads as null here, unlike Unity, which returns the graphic's default
        /// material.
        /// </summary>
        public virtual Material material { get; set; }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }

    public class Selectable : UIBehaviour
    {
        Image m_Image;

        public bool interactable { get; set; } = true;

        public Image image
        {
            get { return m_Image ? m_Image : (m_Image = GetComponent<Image>()); }
            set { m_Image = value; }
        }

        public virtual void OnSelect(BaseEventData eventData)
        {
        }

        public virtual void OnDeselect(BaseEventData eventData)
        {
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        public enum ContentType
        {
            Standard = 0,
            Autocorrected = 1,
            IntegerNumber = 2,
            DecimalNumber = 3,
            Alphanumeric = 4,
            Name = 5,
            EmailAddress = 6,
            Password = 7,
            Pin = 8,
            Custom = 9
        }

        public string text { get; set; } = "";
        public ContentType contentType { get; set; }
        public bool readOnly { get; set; }

        public virtual void OnSubmit(BaseEventData eventData)
        {
        }
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// The value is stored as given, unlike Unity, which clamps it to the slider's range and
        /// raises onValueChanged.
        /// </summary>
        public virtual float value { get; set; }
    }

    public class ScrollRect : UIBehaviour
    {
        public Vector2 normalizedPosition { get; set; }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public OptionData(string text)
            {
                this.text = text;
            }

            public string text { get; set; }
        }

        Text m_CaptionText;

        /// <summary>The text showing the chosen option; a placeholder's own blank one, as its art would have.</summary>
        public Text captionText
        {
            get { return m_CaptionText ? m_CaptionText : (m_CaptionText = GetComponentInChildren<Text>()); }
            set { m_CaptionText = value; }
        }
        public List<OptionData> options { get; set; } = new List<OptionData>();
        /// <summary>
        /// Setting value only stores the number, unlike Unity, which also clamps it to the options
        /// and refreshes the caption text.
        /// </summary>
        public int value { get; set; }

        public void ClearOptions()
        {
            options.Clear();
            value = 0;
        }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 spacing { get; set; }
    }
}
