/*
 * Two table importer callbacks, one for Google access and one for importing.
 */
using UnityEngine;

namespace Evmeno.Remocon
{
    public interface ITableImporter_C
    {
        void OnGoogleAccess_Func();
        void OnTableImporting_Func();
    }
}
