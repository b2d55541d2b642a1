using Evmeno.DB.TableImporter;
using Evmeno.FrameWork;
using UnityEngine;
using Sirenix.OdinInspector;
#if UNITY_EDITOR
using Evmeno.DB.Editor;
#endif

namespace Evmeno.FrameWork
{
    public class TableDataKeyDropdown
    {
        
    }
}
