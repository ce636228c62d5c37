// Stand-in for UnityEngine.EventSystems: the pointer handler interfaces and their event data.
// StandIn.Host delivers the events (PointerEnter/Down/Up/Click/Exit, Tap, Hold, Release).
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public GameObject pointerPress;
    }

    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
}
