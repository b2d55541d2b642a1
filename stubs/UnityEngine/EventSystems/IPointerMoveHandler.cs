// Stand-in for Unity's IPointerMoveHandler.
namespace UnityEngine.EventSystems
{
    public interface IPointerMoveHandler
    {
        void OnPointerMove(PointerEventData eventData);
    }
}
