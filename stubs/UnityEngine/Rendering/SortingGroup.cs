// Stand-in for Unity's SortingGroup (holds its sorting).
namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        public int sortingOrder;
    }
}
