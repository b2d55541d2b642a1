// Stand-in for Unity's editor namespace UnityEditor: only declared, so that `using UnityEditor;` builds under UNITY_EDITOR.
// A namespace reaches another assembly only through a type in it, hence this empty internal one.
namespace UnityEditor
{
    internal static class UnityEditorNamespace
    {
    }
}
