using UnityEngine;

/// <summary>
/// DB_base_Prop 또는 DB_StageProp 참조용 타입id<br></br>
/// None: default(0)으로 비우기<br></br>
/// 그외 n개 enum의 int: value + 1 값으로 참조<br></br>
/// </summary>
public class PropColorTypeSobj : Evmeno.SobjDropdown
{
    public const string Str = nameof(PropColorType);

    private static PropColorTypeSobj instance;
    /// <summary>
    /// Loaded from Resources on first access and cached. If loading gives null, the next access
    /// tries again.
    /// </summary>
    public static PropColorTypeSobj Instance
    {
        get
        {
            if (instance == null)
            {
                var _loadType = Evmeno.AssetLoad_C.LoadType.Resources;
                instance = Evmeno.AssetLoad_C.Load_Func<PropColorTypeSobj>($"Library_C/{nameof(PropColorType)}", _loadType);
            }
            return instance;
        }
    }
}
