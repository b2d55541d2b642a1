/*
 * Toast type that adds nothing to the library base toast.
 */
using UnityEngine;

public class UI_Toast_Script : Evmeno.UI.UI_BaseToast_Script
{
}
