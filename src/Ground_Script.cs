/*
 * Switches every collider in colArr on or off together; Init_Func starts them all disabled by
 * calling Deactivate_Func.
 */
using UnityEngine;

public class Ground_Script : MonoBehaviour
{
    [SerializeField] private Collider2D[] colArr;

    public void Init_Func()
    {
        Deactivate_Func(true);
    }

    public void Activate_Func()
    {
        foreach(var _col in colArr)
        {
            _col.enabled = true;
        }
    }

    public void Deactivate_Func(bool _isInit = false)
    {
        foreach (var _col in colArr)
        {
            _col.enabled = false;
        }
    }
}
