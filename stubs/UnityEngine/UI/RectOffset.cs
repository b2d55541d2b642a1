// Stand-in for Unity's RectOffset (padding of a layout group).
namespace UnityEngine
{
    [System.Serializable]
    public class RectOffset
    {
        public int left;
    }
}
