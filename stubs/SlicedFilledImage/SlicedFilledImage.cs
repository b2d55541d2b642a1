// Stand-in for the SlicedFilledImage asset (a sliced sprite filled by an amount): holds the fill amount 0..1; nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

public class SlicedFilledImage : MaskableGraphic
{
    [SerializeField] private float m_FillAmount = 1f;

    public float fillAmount
    {
        get => m_FillAmount;
        set => m_FillAmount = Mathf.Clamp01(value);
    }
}
