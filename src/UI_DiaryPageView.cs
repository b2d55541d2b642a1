/*
 * Fills one diary page from a DiaryData entry: painting sprite, localized date and body text, and
 * one weather icon. A null entry hides the page by zeroing alpha on the painting, both texts and
 * their nearest CanvasGroups. The GameObjects stay active and the weather icons stay as they were.
 * The last entry is kept so OnLanguageChanged_Func can re-apply the text keys.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Evmeno;

public class UI_DiaryPageView : MonoBehaviour
{
    [SerializeField] private Image paintingImg;
    [SerializeField] private TextMeshProUGUI dateTmp;
    [SerializeField] private TextMeshProUGUI bodyTmp;

    [SerializeField] private RectTransform sunWeatherObj;
    [SerializeField] private RectTransform cloudWeatherObj;
    [SerializeField] private RectTransform rainWeatherObj;
    [SerializeField] private RectTransform snowWeatherObj;

    /// <summary>
    /// Entry last passed to OnDiaryPageChanged_Func, null after a blank page; read only by
    /// OnLanguageChanged_Func.
    /// </summary>
    private DiaryData currentDiaryData;

    /// <summary>
    /// Visibility is restored before the fields are set, so a page blanked by a null entry comes
    /// back when given data.
    /// </summary>
    public void OnDiaryPageChanged_Func(DiaryData _diaryData, bool _shouldAnimate)
    {
        currentDiaryData = _diaryData;

        if (_diaryData == null)
        {
            SetVisible_Func(false);
            return;
        }

        SetVisible_Func(true);

        SetPainting_Func(_diaryData.sprite);
        SetDate_Func(_diaryData.dateLczKey);
        SetBody_Func(_diaryData.bodyLczKey);
        SetWeather_Func(_diaryData.weatherType);
    }

    /// <summary>
    /// Only the two texts are refreshed; the painting and weather stay as last set.
    /// </summary>
    public void OnLanguageChanged_Func()
    {
        if (currentDiaryData == null)
        {
            return;
        }

        SetDate_Func(currentDiaryData.dateLczKey);
        SetBody_Func(currentDiaryData.bodyLczKey);
    }

    private void SetVisible_Func(bool _isOn)
    {
        SetGraphicAlpha_Func(paintingImg, _isOn ? 1f : 0f);
        SetTmpAlpha_Func(dateTmp, _isOn ? 1f : 0f);
        SetTmpAlpha_Func(bodyTmp, _isOn ? 1f : 0f);

        // GetComponentInParent checks the text's own GameObject and then its ancestors; if both
        // texts share one group it is simply set twice.
        SetParentCanvasGroupAlpha_Func(dateTmp != null ? dateTmp.transform : null, _isOn ? 1f : 0f);
        SetParentCanvasGroupAlpha_Func(bodyTmp != null ? bodyTmp.transform : null, _isOn ? 1f : 0f);
    }

    private void SetPainting_Func(Sprite _sprite)
    {
        if (paintingImg == null)
        {
            return;
        }

        paintingImg.sprite = _sprite;
    }

    private void SetDate_Func(string _lczKey)
    {
        if (dateTmp == null)
        {
            return;
        }

        dateTmp.SetLcz_Func(_lczKey, TrueOrFalse.True);
    }

    private void SetBody_Func(string _lczKey)
    {
        if (bodyTmp == null)
        {
            return;
        }

        bodyTmp.SetLcz_Func(_lczKey, TrueOrFalse.True);
    }

    /// <summary>
    /// The icon matching _weatherType is switched on and the other three off; a type matching none
    /// of them leaves all four off.
    /// </summary>
    private void SetWeather_Func(DiaryWeatherType _weatherType)
    {
        SetWeatherObj_Func(sunWeatherObj, _weatherType == DiaryWeatherType.Sun);
        SetWeatherObj_Func(cloudWeatherObj, _weatherType == DiaryWeatherType.Cloud);
        SetWeatherObj_Func(rainWeatherObj, _weatherType == DiaryWeatherType.Rain);
        SetWeatherObj_Func(snowWeatherObj, _weatherType == DiaryWeatherType.Snow);
    }

    /// <summary>
    /// Only the container's first child is toggled; the container itself stays active, and an empty
    /// container is ignored.
    /// </summary>
    private void SetWeatherObj_Func(RectTransform _weatherObj, bool _isOn)
    {
        if (_weatherObj == null)
        {
            return;
        }

        if (_weatherObj.childCount <= 0)
        {
            return;
        }

        _weatherObj.GetChild(0).gameObject.SetActive(_isOn);
    }

    /// <summary>
    /// Only alpha changes; RGB is kept, so the original colour returns at alpha 1.
    /// </summary>
    private void SetGraphicAlpha_Func(Graphic _graphic, float _alpha)
    {
        if (_graphic == null)
        {
            return;
        }

        Color color = _graphic.color;
        color.a = _alpha;
        _graphic.color = color;
    }

    private void SetTmpAlpha_Func(TextMeshProUGUI _tmp, float _alpha)
    {
        if (_tmp == null)
        {
            return;
        }

        Color color = _tmp.color;
        color.a = _alpha;
        _tmp.color = color;
    }

    private void SetParentCanvasGroupAlpha_Func(Transform _targetTrf, float _alpha)
    {
        if (_targetTrf == null)
        {
            return;
        }

        CanvasGroup canvasGroup = _targetTrf.GetComponentInParent<CanvasGroup>();

        if (canvasGroup == null)
        {
            return;
        }

        canvasGroup.alpha = _alpha;
    }
}
