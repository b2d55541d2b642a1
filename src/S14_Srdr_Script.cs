using Evmeno.CatchInterface;
using UnityEngine;

/// <summary>
/// 지정된 스프라이트 렌더러를 제공합니다.
/// </summary>
public class S14_Srdr_Script : MonoBehaviour, IGetSrdr
{
    #region Variables
    // 제공할 스프라이트 렌더러입니다.
    [SerializeField]
    private SpriteRenderer srdr;
    #endregion

    #region Get, Set
    /// <summary>
    /// The optional flag is ignored; the serialized renderer is returned as is, possibly null.
    /// </summary>
    public SpriteRenderer GetSrdr_Func(bool _isOptional = false)
    {
        return srdr;
    }
    #endregion
}
