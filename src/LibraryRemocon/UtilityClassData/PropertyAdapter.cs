using UnityEngine;

namespace LibraryRemocon.UtilityClassData
{
    /// <summary>
    /// Holds the references of a library UI class on a prefab; GetLibraryClassType names that class.
    /// </summary>
    public abstract class PropertyAdapter : MonoBehaviour
    {
        public abstract string GetLibraryClassType { get; }
    }
}
