// Stand-in for Unity's CanvasGroup (holds alpha and the interactable flag).
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
    }
}
