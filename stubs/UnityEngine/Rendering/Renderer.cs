// Stand-in for Unity's Renderer (holds its sorting; nothing is drawn).
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public int sortingLayerID;

        /// <summary>World box of what is drawn: a unit box at the transform, scaled.</summary>
        public virtual Bounds bounds => new Bounds(transform.position, Abs_Func(transform.lossyScale));

        internal static Vector3 Abs_Func(Vector3 _v) => new Vector3(Mathf.Abs(_v.x), Mathf.Abs(_v.y), Mathf.Abs(_v.z));
    }
}
