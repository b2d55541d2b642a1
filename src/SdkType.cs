/*
 * Serializable enum marked obsolete; any use of SdkType draws a warning.
 */
using System;

[Serializable]
[Obsolete( "More better to use CatchInterface instead." )]
public enum SdkType : int {
    None = 0,
    UGS = 1,
}
