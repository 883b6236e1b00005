// Stand-in for UnityEngine.EventSystems pointer events: the IPointerDownHandler and
// IPointerUpHandler interfaces and the PointerEventData they receive (the host sends them).
namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public class PointerEventData
    {
    }
}
