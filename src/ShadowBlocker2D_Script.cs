/*
 * When a collider carrying this component is hit, ShadowCaster2D_Script hides its shadow.
 */
using UnityEngine;

public class ShadowBlocker2D_Script : MonoBehaviour
{
    [SerializeField] private Collider2D col;

    public void Init_Func()
    {
    }

    public void Activate_Func()
    {
    }
}
