using Evmeno.PoolingSystem;
using UnityEngine;

namespace Evmeno.Effect
{
    /// <summary>
    /// An effect played once, kept in the pool under GetPoolingKey.
    /// </summary>
    public abstract class Effect_OneShot_Script : MonoBehaviour, IPoolerWithKey
    {
        public abstract string GetPoolingKey { get; }

        public void InitializedByPoolingSystem() { }
    }
}
