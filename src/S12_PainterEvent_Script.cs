using UnityEngine;

/// <summary>
/// Takes the events of the painter's paint animation and hands each on to the painter.
/// </summary>
public class S12_PainterEvent_Script : MonoBehaviour
{
    [SerializeField]
    private S12_Painter_Script painterClass;

    public void Stage012_PainterAniCallPaint_Func()
    {
        painterClass.CallAni_PaintDone_Func();
    }

    public void Stage012_PainterAniCallUnlock_Func()
    {
        painterClass.CallAni_PaintUnlock_Func();
    }
}
