// Stand-in for Unity UI's Selectable (interactable flag, honouring parent CanvasGroups).
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        public bool IsInteractable()
        {
            if (!interactable) return false;
            foreach (CanvasGroup _group in GetComponentsInParent<CanvasGroup>())
            {
                if (!_group.interactable) return false;
            }
            return true;
        }
    }
}
