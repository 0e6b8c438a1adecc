// Stand-in for UnityEngine.EventSystems: EventSystem.current and its selection, PointerEventData and the pointer handler interfaces (a test delivers pointer events by calling the handlers).
namespace UnityEngine.EventSystems
{
    public partial class EventSystem : MonoBehaviour
    {
        /// <summary>The first enabled EventSystem in the scene, or null.</summary>
        public static EventSystem current => FindObjectOfType<EventSystem>();

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
        }
    }

    public partial class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public partial class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        /// <summary>The object the pointer is over.</summary>
        public GameObject pointerEnter;
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
