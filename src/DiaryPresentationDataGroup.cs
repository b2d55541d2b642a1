/*
 * Diary page settings. The flip-time getter never returns less than 0.01 seconds, so a zero or
 * negative inspector value becomes 0.01.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class DiaryPresentationDataGroup : SerializedScriptableObject
{
    [SerializeField]
    private float pageFlipTimeSec = 1.0f;

    [SerializeField]
    private Color bookPagePaperColor = Color.white;

    public float GetPageFlipTimeSec => Mathf.Max(0.01f, pageFlipTimeSec);

    public Color GetBookPagePaperColor => bookPagePaperColor;

    public virtual void Init_Project_Func()
    {
    }

    private const string PageFlipFoldout = "페이지 전환";
}
