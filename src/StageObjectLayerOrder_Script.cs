/*
 * Applies one sorting order to every assigned sorting group and renderer when Activate_Func is
 * called. The order comes from StageLayerOrderDataGroup using the area type plus addOrder;
 * Init_Func and Deactivate_Func do nothing.
 */
using Evmeno;
using Evmeno.Validatable;
using UnityEngine;
using VirtuosoChallenge;





[AddComponentMenu("빨간공/스테이지/스테이지 객체 레이어 오더")]
public class StageObjectLayerOrder_Script : MonoBehaviour, IValidatable_C
{
    public const string Str = "스테이지 객체 레이어 오더";

    [SerializeField]
    private StageLayerOrderAreaType layerAreaType;

    [SerializeField]
    private int addOrder;

    [SerializeField]
    private UnityEngine.Rendering.SortingGroup[] sortingGroupArr = new UnityEngine.Rendering.SortingGroup[0];

    [SerializeField]
    private Renderer[] rendererArr = new Renderer[0];

    private const int SortingOrderMin = -32768;

    private const int SortingOrderMax = 32767;

    /// <summary>
    /// Looked up again on every read, so changes in the data group show up at the next activation.
    /// </summary>
    public int GetOrder => StageLayerOrderDataGroup.Instance.GetOrder_Func(layerAreaType, addOrder);

    public bool IsTopMostArea => layerAreaType == StageLayerOrderAreaType.TopMost;

    public void Init_Func()
    {
        
    }

    public void Activate_Func()
    {
        // Read once, so all sorting groups and renderers get the same value.
        int order = GetOrder;
        bool appliedAny = false;

        // Empty arrays are skipped, and null entries inside the loops are ignored.
        if (Evmeno_Library.IsHave_Func(sortingGroupArr, 1) == true)
        {
            for (int i = 0; i < sortingGroupArr.Length; i++)
            {
                UnityEngine.Rendering.SortingGroup sortingGroup = sortingGroupArr[i];
                if (sortingGroup == null)
                    continue;

                sortingGroup.sortingOrder = order;
                appliedAny = true;
            }
        }

        // Renderers get the same order as the sorting groups, so a renderer outside any group
        // still sorts in its area.
        if (Evmeno_Library.IsHave_Func(rendererArr, 1) == true)
        {
            for (int i = 0; i < rendererArr.Length; i++)
            {
                Renderer renderer = rendererArr[i];
                if (renderer == null)
                    continue;

                renderer.sortingOrder = order;
                appliedAny = true;
            }
        }
    }

    public void Deactivate_Func()
    {

    }
}
