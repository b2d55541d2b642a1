/*
 * Holds an Odin-serialized interface field and casts it to Component.
 */
using Evmeno;
using Sirenix.OdinInspector;
using UnityEngine;

public class Test : SerializedMonoBehaviour
{
    public IModuleComponent asd;
    
    void Test_Func() 
    {
        var value = asd as Component;
    }
}
