using UnityEngine;





/// <summary>
/// 테스트/더미 스테이지 식별 마커.
/// 이 컴포넌트가 붙어 있으면 StageSystemList.Create_Editor_Func() 이 건너뜀.
/// 메인/보물맵 등 게임 진행에 영향 없이 그룹에 들어가지 않도록 한다.
/// </summary>
[DisallowMultipleComponent]
[AddComponentMenu("RedBall/Stage System List Exclude Marker")]
public class StageSystemListExcludeMarker : MonoBehaviour
{
    /// <summary>
    /// Defaults to true, so a newly added marker counts as temporary.
    /// </summary>
    [SerializeField]
    private bool isTemporary = true;

    [SerializeField, TextArea]
    private string reason;

    [SerializeField, TextArea]
    private string memo;

    public string GetReason => reason;

    public bool IsTemporary => isTemporary;

    public string GetMemo => memo;
}
