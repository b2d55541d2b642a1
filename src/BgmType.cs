/*
 * Wraps background-music IDs in a serializable struct that converts implicitly to and from int,
 * and exposes a lazily loaded dropdown asset of music types. The in-game constants are aliases:
 * Ingame_1 equals MainStage (2) and Ingame_2 equals HiddenStage (3).
 */
using System;
using Evmeno;
using UnityEngine;


public class BgmTypeSobj : SobjDropdown {

    // -------------------------------------------------------------
    public const string Str = "BgmType";
    static BgmTypeSobj instance;
    public static BgmTypeSobj Instance {
        get {
            // Loads from Resources once and caches the result; if the load yields null, the next
            // access tries again.
            if (instance == null) {
                Evmeno.AssetLoad_C.LoadType loadType = Evmeno.AssetLoad_C.LoadType.Resources;
                instance = Evmeno.AssetLoad_C.Load_Func<BgmTypeSobj>("Library_C/BgmType", loadType);
            }
            return instance;
        }
    }
    // -------------------------------------------------------------
}

[Serializable]
public struct BgmType : SobjDropdown.ISobjDropdown {

    // ----------------------------------------------------
    // 1. 멤버
    [SerializeField]
    public int ID;

    public const int Title = 1;
    public const int MainStage = 2;
    public const int HiddenStage = 3;
    public const int Ingame_1 = MainStage;
    public const int Ingame_2 = HiddenStage;

    public const int None = -1;
    // ----------------------------------------------------
    public override string ToString() {
        return ID.ToString();
    }

    /// <summary>
    /// Lets a plain int stand wherever a BgmType is expected, e.g. BgmType t = BgmType.Title gives
    /// ID 1.
    /// </summary>
    public static implicit operator BgmType (int value) {
        return new BgmType() { ID = value };
    }
    public static implicit operator int (BgmType value) {
        return value.ID;
    }
    // ----------------------------------------------------
}
