/*
 * Exposes Init_Func, Activate_Func and Deactivate_Func; Init_Func forwards to Deactivate_Func with
 * the init flag set.
 */
using UnityEngine;

public class PlayerChar_Script : MonoBehaviour
{
    public void Init_Func()
    {
        this.Deactivate_Func(true);
    }

    public void Activate_Func()
    {

    }

    public void Deactivate_Func(bool _isInit = false)
    {
        
    }
}
