/*
 * Supplies the key a contacting prop identifies itself with, and resolves a collider into a module
 * host plus that key. The instance key is the serialized contactKey when it is not blank,
 * otherwise the host's own key, otherwise an empty string. The static resolver tries a key sender
 * found through TryGetComponent_Func, then an IModuleHost found the same way, then optionally one
 * from GetComponentInParent. It succeeds only with a non-null host and a non-blank key.
 */
using Evmeno;
using UnityEngine;

/// <summary>
/// 프랍의 키를 전달하는 스크립트입니다.
/// </summary>
[AddComponentMenu("빨간공/프랍 키 전달")]
public class PropKeySender_Script : Sirenix.OdinInspector.SerializedMonoBehaviour, ICheckKey
{
    public const string Str = "프랍 키 전달";


    [UnityEngine.SerializeField] private Evmeno.CatchInterface.CatchInterface<IModuleHost> moduleHostCatchInterface;
    [UnityEngine.SerializeField] private string contactKey;
    public IModuleHost GetModuleHost => moduleHostCatchInterface?.Get;
    public string GetContactKey
    {
        get
        {
            if (contactKey.IsNullOrWhiteSpace_Func() == false)
            {
                return contactKey;
            }
            IModuleHost moduleHost = moduleHostCatchInterface?.Get;
            if (moduleHost != null)
            {
                return moduleHost.GetKey;
            }
            return string.Empty;
        }
    }
    string ICheckKey.GetCheckKey => GetContactKey;

    /// <summary>
    /// Both outputs are filled even on failure, so a caller can still read the key when no host is
    /// found.
    /// </summary>
    public bool TryResolve_Func(out IModuleHost _iModuleHost, out string _contactKey)
    {
        _iModuleHost = moduleHostCatchInterface?.Get;
        _contactKey = GetContactKey;

        if (_iModuleHost == null)
        {
            return false;
        }
        if (_contactKey.IsNullOrWhiteSpace_Func())
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// When TryGetComponent_Func finds a key sender, that sender's result is returned as is, even
    /// when it fails, and the IModuleHost fallbacks are not tried.
    /// </summary>
    public static bool TryResolve_Func(Collider2D _collider, out IModuleHost _iModuleHost, out string _contactKey, bool _isUseParentFallback = false)
    {
        _iModuleHost = null;
        _contactKey = string.Empty;

        if (_collider == null)
        {
            return false;
        }

        // 자식 키 센더를 먼저 찾아 부모 오브젝트를 잘못 키로 사용하지 않게 합니다.
        if (_collider.gameObject.TryGetComponent_Func(out PropKeySender_Script keySender, false, true))
        {
            return keySender.TryResolve_Func(out _iModuleHost, out _contactKey);
        }

        // 은하 리본 튜브처럼 Prop_Script를 상속하지 않아도 IModuleHost로 발사되는 물리 데이터를 인식합니다.
        if (_collider.gameObject.TryGetComponent_Func(out _iModuleHost, false, false))
        {
            _contactKey = _iModuleHost.GetKey;
            return _contactKey.IsNullOrWhiteSpace_Func() == false;
        }

        if (_isUseParentFallback)
        {
            _iModuleHost = _collider.GetComponentInParent<IModuleHost>();
            if (_iModuleHost != null)
            {
                _contactKey = _iModuleHost.GetKey;
                return _contactKey.IsNullOrWhiteSpace_Func() == false;
            }
        }

        return false;
    }
}
