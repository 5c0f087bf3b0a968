// Stand-in for UnityEngine.EventSystems (Unity's UI event system): the event data types.
using UnityEngine;

namespace UnityEngine.EventSystems
{
    public abstract class AbstractEventData
    {
        public bool used { get; private set; }
        public virtual void Use() => used = true;
        public virtual void Reset() => used = false;
    }

    public class BaseEventData : AbstractEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
            currentInputModule = null;
            this.eventSystem = eventSystem;
        }

        public EventSystem eventSystem { get; }
        public BaseInputModule currentInputModule { get; }
    }

    public class AxisEventData : BaseEventData
    {
        public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }

    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public float distance;
        public int depth;
        public int sortingOrder;
        public Vector2 screenPosition;
        public bool isValid => gameObject != null;
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left,
            Right,
            Middle,
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject rawPointerPress { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public bool eligibleForClick { get; set; }
        public int pointerId { get; set; } = -1;
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public float clickTime { get; set; }
        public int clickCount { get; set; }
        public InputButton button { get; set; }
        public Camera pressEventCamera => null;
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public abstract class BaseInputModule : UIBehaviour
    {
    }
}
