using UnityEngine;

namespace Evmeno.UI
{
    /// <summary>
    /// A gauge image whose fill goes to a value at once or by a tween.
    /// </summary>
    public abstract class BaseGaugeControl : MonoBehaviour
    {
        public enum TwnType
        {
            Immediately,
            Twn,
        }
    }
}
