// Stand-in for Unity's ContactFilter2D (layer mask and trigger filter of the queries).
namespace UnityEngine
{
    public struct ContactFilter2D
    {
        public bool useTriggers;
        public bool useLayerMask;
        public LayerMask layerMask;

        public ContactFilter2D NoFilter()
        {
            useTriggers = true;
            useLayerMask = false;
            layerMask = Physics2D.AllLayers;
            return this;
        }

        public void SetLayerMask(LayerMask _layerMask)
        {
            layerMask = _layerMask;
            useLayerMask = true;
        }

        /// <summary>
        /// Unlike Unity's struct, there is no depth or normal-angle filter; only triggers and
        /// layers count.
        /// </summary>
        internal bool IsPassing(Collider2D _col)
        {
            if (_col.isTrigger && !useTriggers) return false;
            if (useLayerMask && ((int)layerMask & (1 << _col.gameObject.layer)) == 0) return false;
            return true;
        }
    }
}
