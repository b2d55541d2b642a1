/*
 * Declares a MonoBehaviour component that has no fields or behaviour.
 */
using UnityEngine;

namespace Evmeno {
    public class Editor_Physics_C : MonoBehaviour {

    }
}
