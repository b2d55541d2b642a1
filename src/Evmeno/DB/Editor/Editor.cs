// The maker's editor namespace (its editor tools are not part of the game): only declared, so that `using Evmeno.DB.Editor;` builds under UNITY_EDITOR.
namespace Evmeno.DB.Editor
{
}
