using UnityEngine;

namespace Evmeno
{
    /// <summary>
    /// Base of the ScriptableObject assets that list the IDs of a dropdown key type (BgmTypeSobj,
    /// PropColorTypeSobj).
    /// </summary>
    public abstract class SobjDropdown : ScriptableObject
    {
        /// <summary>
        /// A key type picked from such an asset's list.
        /// </summary>
        public interface ISobjDropdown
        {
        }

        /// <summary>
        /// A dropdown key type whose list its own event tool keeps.
        /// </summary>
        public interface ISobjDropdownAbstract : ISobjDropdown
        {
        }
    }
}
