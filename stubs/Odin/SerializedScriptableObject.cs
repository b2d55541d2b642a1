// Stand-in for Odin's SerializedScriptableObject (a ScriptableObject whose extra fields Odin serializes; plain base here).
namespace Sirenix.OdinInspector
{
    public abstract class SerializedScriptableObject : UnityEngine.ScriptableObject
    {
    }
}
