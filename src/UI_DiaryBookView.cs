/*
 * Shows diary entries in a page-curl book and animates moves between them. Two static page views
 * show the resting spread. Each BookPro paper carries a cloned page view: the front copies the
 * right template and the back copies the left one. A runtime underlay layer with two more clones
 * sits behind the book during a flip. cachedDataList is set only by SetInstant_Func, and later
 * flips and language refreshes read entries from it. A flip hides the static spread, raises the
 * book above its siblings and plays PageFlipper. CompleteFlip_Func then restores the static spread
 * on the target entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BookCurlPro;
using DG.Tweening;

public class UI_DiaryBookView : MonoBehaviour
{
    [SerializeField] private BookPro bookPro;
    [SerializeField] private UI_DiaryPageView leftPageView;
    [SerializeField] private UI_DiaryPageView rightPageView;
    /// <summary>
    /// Name of the underlay GameObject; EnsureUnderlaySpreadLayer_Func looks it up under the page
    /// views' parent, so an existing layer is reused instead of duplicated.
    /// </summary>
    private const string UnderlayLayerName = "Runtime_UnderlaySpreadLayer";

    /// <summary>
    /// Entry list from the last SetInstant_Func; every index passed to flips and paper bindings is
    /// a position in this list.
    /// </summary>
    private IReadOnlyList<DiaryData> cachedDataList;
    private RectTransform underlayLayerRtrf;
    private UI_DiaryPageView leftUnderlayPageView;
    private UI_DiaryPageView rightUnderlayPageView;
    /// <summary>
    /// Sibling index the book had before it was first raised; -1 means not yet recorded.
    /// SetBookProOverlay_Func records and restores it.
    /// </summary>
    private int bookProDefaultSiblingIndex = -1;
    /// <summary>
    /// Entry shown by the resting spread; changed only by SetInstant_Func and CompleteFlip_Func.
    /// </summary>
    private int currentIndex;

    /// <summary>
    /// True from the start of an animated flip until CompleteFlip_Func; new flips and language
    /// refreshes are ignored while it is set.
    /// </summary>
    private bool isFlipping;

    public bool IsFlipping => isFlipping;

    /// <summary>
    /// Shows entry _index without animation. Paper views are created and bound before the static
    /// spread is filled. The book goes back to its recorded sibling index with the underlay hidden,
    /// and input is switched on at the end.
    /// </summary>
    public void SetInstant_Func(int _index, IReadOnlyList<DiaryData> _dataList)
    {
        cachedDataList = _dataList;
        currentIndex = _index;

        PrepareBookPageVisuals_Func();
        EnsureRuntimeBookPaperViews_Func();
        BindBookPaperViewsBySpreadRoles_Func();

        // An out-of-range _index yields null, which blanks both static views.
        DiaryData currentData = GetDiaryData_Func(_index, _dataList);
        SetBookProOverlay_Func(false);
        SetUnderlaySpreadVisible_Func(false);
        SetPageData_Func(currentData, false);
        // CurrentPaper is clamped to 0..papers.Length, so it matches the entry index only while
        // the index is in that range.
        SyncBookPaperIndex_Func(_index);
        SetFinalSpreadVisible_Func(true, true);
        SetInteractable_Func(true);
    }

    /// <summary>
    /// Plays the LeftToRight curl; CanFlipByBookState_Func allows it only while CurrentPaper is
    /// above zero, otherwise the spread jumps straight to the target.
    /// </summary>
    public void FlipLeft_Func(int _fromIndex, DiaryData _fromData, int _targetIndex, DiaryData _targetData, System.Action _onComplete)
    {
        Flip_Func(FlipMode.LeftToRight, _fromIndex, _fromData, _targetIndex, _targetData, _onComplete);
    }

    /// <summary>
    /// Plays the RightToLeft curl; allowed only while CurrentPaper is below papers.Length,
    /// otherwise the spread jumps straight to the target.
    /// </summary>
    public void FlipRight_Func(int _fromIndex, DiaryData _fromData, int _targetIndex, DiaryData _targetData, System.Action _onComplete)
    {
        Flip_Func(FlipMode.RightToLeft, _fromIndex, _fromData, _targetIndex, _targetData, _onComplete);
    }

    /// <summary>
    /// Toggles BookPro's own interaction; flips switch it off and CompleteFlip_Func switches it
    /// back on.
    /// </summary>
    public void SetInteractable_Func(bool _isInteractable)
    {
        if (bookPro == null)
        {
            return;
        }

        bookPro.interactable = _isInteractable;
    }

    /// <summary>
    /// Re-applies localized text to the static views, every paper view and the underlay clones. It
    /// is skipped mid-flip, and CompleteFlip_Func then rewrites the static and paper views from the
    /// target entry.
    /// </summary>
    public void OnLanguageChanged_Func()
    {
        if (isFlipping == true)
        {
            return;
        }

        DiaryData currentData = GetDiaryDataOrNull_Func(currentIndex, cachedDataList);
        SetPageData_Func(currentData, false);
        BindBookPaperViewsBySpreadRoles_Func();

        if (leftUnderlayPageView != null)
        {
            leftUnderlayPageView.OnLanguageChanged_Func();
        }

        if (rightUnderlayPageView != null)
        {
            rightUnderlayPageView.OnLanguageChanged_Func();
        }
    }

    /// <summary>
    /// Missing entries are looked up by index in the cached list. A null target ends the call
    /// without invoking _onComplete, as does a flip already in progress.
    /// </summary>
    private void Flip_Func(FlipMode _flipMode, int _fromIndex, DiaryData _fromData, int _targetIndex, DiaryData _targetData, System.Action _onComplete)
    {
        if (isFlipping == true)
        {
            return;
        }

        if (_fromData == null)
        {
            _fromData = GetDiaryDataOrNull_Func(_fromIndex, cachedDataList);
        }

        if (_targetData == null)
        {
            _targetData = GetDiaryDataOrNull_Func(_targetIndex, cachedDataList);
        }

        if (_targetData == null)
        {
            return;
        }

        // Paper views, the underlay layer and the bindings are checked before each flip. The book
        // is then set to _fromIndex, so CanFlipByBookState_Func judges the starting page rather
        // than whatever CurrentPaper held before.
        PrepareBookPageVisuals_Func();
        EnsureRuntimeBookPaperViews_Func();
        EnsureUnderlaySpreadLayer_Func();
        BindBookPaperViewsBySpreadRoles_Func();
        SyncBookPaperIndex_Func(_fromIndex); 
        
        // When the book cannot turn in this direction the target is applied at once, with no
        // animation, and _onComplete still runs.
        if (CanFlipByBookState_Func(_flipMode) == false)
        {
            CompleteFlip_Func(_targetIndex, _targetData, _onComplete);
            return;
        }

        isFlipping = true;
        SetInteractable_Func(false);

        // For RightToLeft the left underlay gets the source entry and the right gets the target;
        // LeftToRight swaps them. The layer is then kept behind the book.
        PrepareUnderlaySpreadForFlip_Func(_flipMode, _fromData, _targetData);
        // As last sibling the book draws above the static views and the underlay while it
        // animates; the static views are then hidden, leaving the book and the underlay on screen.
        SetBookProOverlay_Func(true);
        if (_fromData != null)
        {
            SetPageData_Func(_fromData, false);
        }
        SetFinalSpreadVisible_Func(false, false);
        // Duration comes from the diary presentation data; the callback finishes the flip on the
        // target entry.
        PageFlipper.FlipPage(bookPro, DataBase_Manager.Instance.GetDiary.presentationData.GetPageFlipTimeSec, _flipMode, () =>
        {
            CompleteFlip_Func(_targetIndex, _targetData, _onComplete);
        });
    }

    /// <summary>
    /// Commits the target entry. Book index and paper bindings come first, then the static views
    /// are refilled. The book returns to its recorded sibling index, the underlay is hidden and
    /// input is re-enabled, and only then does _onComplete run, so it sees a settled, interactable
    /// book.
    /// </summary>
    private void CompleteFlip_Func(int _targetIndex, DiaryData _targetData, System.Action _onComplete)
    {
        currentIndex = _targetIndex;
        SyncBookPaperIndex_Func(_targetIndex);
        BindBookPaperViewsBySpreadRoles_Func();
        SetPageData_Func(_targetData, false);
        isFlipping = false;
        SetBookProOverlay_Func(false);
        SetUnderlaySpreadVisible_Func(false);
        SetFinalSpreadVisible_Func(true, true);
        SetInteractable_Func(true);

        if (_onComplete != null)
        {
            _onComplete();
        }
    }

    /// <summary>
    /// False when there is no book or no papers. Example with 3 papers: RightToLeft passes for
    /// CurrentPaper 0 to 2 and fails at 3; LeftToRight passes for 1 to 3 and fails at 0.
    /// </summary>
    private bool CanFlipByBookState_Func(FlipMode _flipMode)
    {
        if (bookPro == null)
        {
            return false;
        }

        if (bookPro.papers == null || bookPro.papers.Length == 0)
        {
            return false;
        }

        if (_flipMode == FlipMode.RightToLeft)
        {
            if (bookPro.CurrentPaper >= bookPro.papers.Length)
            {
                return false;
            }
        }

        else
        {
            if (bookPro.CurrentPaper <= 0)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Both static views receive the same entry; what each displays depends on which of its
    /// references are assigned. Null blanks them.
    /// </summary>
    private void SetPageData_Func(DiaryData _diaryData, bool _shouldAnimate)
    {
        if (leftPageView != null)
        {
            leftPageView.OnDiaryPageChanged_Func(_diaryData, _shouldAnimate);
        }

        if (rightPageView != null)
        {
            rightPageView.OnDiaryPageChanged_Func(_diaryData, _shouldAnimate);
        }
    }

    /// <summary>
    /// The upper bound is papers.Length, the state CanFlipByBookState_Func treats as the end for
    /// RightToLeft. With 4 papers, index 7 becomes 4 and -2 becomes 0.
    /// </summary>
    private void SyncBookPaperIndex_Func(int _index)
    {
        if (bookPro == null || bookPro.papers == null)
        {
            return;
        }

        int maxPaperIndex = bookPro.papers.Length;
        bookPro.CurrentPaper = Mathf.Clamp(_index, 0, maxPaperIndex);
    }

    /// <summary>
    /// Bounds-checked lookup: null for a null list, a negative index or an index at or past Count;
    /// with 3 entries, index 3 gives null.
    /// </summary>
    private DiaryData GetDiaryData_Func(int _index, IReadOnlyList<DiaryData> _dataList)
    {
        if (_dataList == null)
        {
            return null;
        }

        if (_index < 0)
        {
            return null;
        }

        if (_dataList.Count <= _index)
        {
            return null;
        }

        return _dataList[_index];
    }

    /// <summary>
    /// Same checks and result as GetDiaryData_Func; used for the cached list in flips and bindings.
    /// </summary>
    private DiaryData GetDiaryDataOrNull_Func(int _index, IReadOnlyList<DiaryData> _dataList)
    {
        if (_dataList == null)
        {
            return null;
        }

        if (_index < 0)
        {
            return null;
        }

        if (_dataList.Count <= _index)
        {
            return null;
        }

        return _dataList[_index];
    }

    /// <summary>
    /// The static views are hidden during a flip, when the underlay clones stand in for them.
    /// </summary>
    private void SetFinalSpreadVisible_Func(bool _isLeftVisible, bool _isRightVisible)
    {
        if (leftPageView != null)
        {
            leftPageView.gameObject.SetActive(_isLeftVisible);
        }

        if (rightPageView != null)
        {
            rightPageView.gameObject.SetActive(_isRightVisible);
        }
    }

    /// <summary>
    /// If no parent could be found for the layer, the underlay stays unused and the flip runs
    /// without it.
    /// </summary>
    private void PrepareUnderlaySpreadForFlip_Func(FlipMode _flipMode, DiaryData _fromData, DiaryData _targetData)
    {
        EnsureUnderlaySpreadLayer_Func();

        if (underlayLayerRtrf == null)
        {
            return;
        }

        if (_flipMode == FlipMode.RightToLeft)
        {
            SetUnderlayPageData_Func(leftUnderlayPageView, _fromData, false);
            SetUnderlayPageData_Func(rightUnderlayPageView, _targetData, false);
        }
        else
        {
            SetUnderlayPageData_Func(leftUnderlayPageView, _targetData, false);
            SetUnderlayPageData_Func(rightUnderlayPageView, _fromData, false);
        }

        SetUnderlaySpreadVisible_Func(true);
        // Re-checked on every flip, because the layer is created once while SetBookProOverlay_Func
        // moves the book among its siblings.
        SetUnderlayLayerBehindBookPro_Func();
    }

    private void SetUnderlayPageData_Func(UI_DiaryPageView _pageView, DiaryData _diaryData, bool _shouldAnimate)
    {
        if (_pageView == null)
        {
            return;
        }

        _pageView.OnDiaryPageChanged_Func(_diaryData, _shouldAnimate);
    }

    private void SetUnderlaySpreadVisible_Func(bool _isVisible)
    {
        if (underlayLayerRtrf == null)
        {
            return;
        }

        underlayLayerRtrf.gameObject.SetActive(_isVisible);
    }

    /// <summary>
    /// Builds the underlay once and caches it. It sits beside the static page views and is reused
    /// by name if present; otherwise it is created and stretched over that parent. Then the two
    /// clones are ensured, the layer is put behind the book and it is hidden until a flip.
    /// </summary>
    private void EnsureUnderlaySpreadLayer_Func()
    {
        if (underlayLayerRtrf != null)
        {
            return;
        }

        Transform parentTrf = GetUnderlayLayerParent_Func();

        if (parentTrf == null)
        {
            return;
        }

        Transform existTrf = parentTrf.Find(UnderlayLayerName);

        if (existTrf != null)
        {
            // The as-cast leaves the field null when the found object has no RectTransform, which
            // falls through to creating a new layer.
            underlayLayerRtrf = existTrf as RectTransform;
        }

        if (underlayLayerRtrf == null)
        {
            GameObject layerObj = new GameObject(UnderlayLayerName, typeof(RectTransform));
            underlayLayerRtrf = layerObj.transform as RectTransform;
            underlayLayerRtrf.SetParent(parentTrf, false);
            SetStretch_Func(underlayLayerRtrf);
        }

        leftUnderlayPageView = EnsureUnderlayPageView_Func(leftUnderlayPageView, leftPageView, "Runtime_LeftUnderlayPageView");
        rightUnderlayPageView = EnsureUnderlayPageView_Func(rightUnderlayPageView, rightPageView, "Runtime_RightUnderlayPageView");

        SetUnderlayLayerBehindBookPro_Func();
        SetUnderlaySpreadVisible_Func(false);
    }

    /// <summary>
    /// Prefers the left view's parent, then the right view's, then the book's; null when none has a
    /// parent, in which case no underlay is built.
    /// </summary>
    private Transform GetUnderlayLayerParent_Func()
    {
        if (leftPageView != null)
        {
            if (leftPageView.transform.parent != null)
            {
                return leftPageView.transform.parent;
            }
        }

        if (rightPageView != null)
        {
            if (rightPageView.transform.parent != null)
            {
                return rightPageView.transform.parent;
            }
        }

        if (bookPro != null)
        {
            if (bookPro.transform.parent != null)
            {
                return bookPro.transform.parent;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the cached clone, else one found by name under the layer, else a new copy of
    /// _sourceView. Its RectTransform is copied from the source, so it uses the same anchors,
    /// offsets, scale and rotation inside the layer.
    /// </summary>
    private UI_DiaryPageView EnsureUnderlayPageView_Func(UI_DiaryPageView _cachedView, UI_DiaryPageView _sourceView, string _cloneName)
    {
        if (_cachedView != null)
        {
            return _cachedView;
        }

        if (underlayLayerRtrf == null)
        {
            return null;
        }

        if (_sourceView == null)
        {
            return null;
        }

        Transform existTrf = underlayLayerRtrf.Find(_cloneName);

        if (existTrf != null)
        {
            UI_DiaryPageView existView = existTrf.GetComponent<UI_DiaryPageView>();
            CopyRectTransform_Func(_sourceView.transform as RectTransform, existTrf as RectTransform);
            // A clone found by name is also stripped of active Next_Btn children and raycast
            // targets.
            ConfigureRuntimePageViewInput_Func(existTrf.gameObject);
            return existView;
        }

        GameObject cloneObj = Instantiate(_sourceView.gameObject, underlayLayerRtrf, false);
        cloneObj.name = _cloneName;
        // Instantiate copies the source's active state, so the clone is activated explicitly.
        cloneObj.SetActive(true);
        CopyRectTransform_Func(_sourceView.transform as RectTransform, cloneObj.transform as RectTransform);
        ConfigureRuntimePageViewInput_Func(cloneObj);

        return cloneObj.GetComponent<UI_DiaryPageView>();
    }

    /// <summary>
    /// Moves the layer to the book's index only when both share a parent and the layer is not
    /// already below it. Example: book at 2 and layer at 5, so the layer moves to 2 and the book
    /// shifts to 3, drawing over it.
    /// </summary>
    private void SetUnderlayLayerBehindBookPro_Func()
    {
        if (underlayLayerRtrf == null)
        {
            return;
        }

        if (bookPro == null)
        {
            return;
        }

        if (underlayLayerRtrf.parent != bookPro.transform.parent)
        {
            return;
        }

        int bookSiblingIndex = bookPro.transform.GetSiblingIndex();

        if (underlayLayerRtrf.GetSiblingIndex() < bookSiblingIndex)
        {
            return;
        }

        underlayLayerRtrf.SetSiblingIndex(Mathf.Max(0, bookSiblingIndex));
    }

    /// <summary>
    /// Fills the parent: corner anchors with zero offsets, centred pivot, unit scale and no
    /// rotation.
    /// </summary>
    private void SetStretch_Func(RectTransform _rectTrf)
    {
        if (_rectTrf == null)
        {
            return;
        }

        _rectTrf.anchorMin = Vector2.zero;
        _rectTrf.anchorMax = Vector2.one;
        _rectTrf.pivot = new Vector2(0.5f, 0.5f);
        _rectTrf.offsetMin = Vector2.zero;
        _rectTrf.offsetMax = Vector2.zero;
        _rectTrf.anchoredPosition = Vector2.zero;
        _rectTrf.localScale = Vector3.one;
        _rectTrf.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Layout only; the size follows from the copied anchors and offsets.
    /// </summary>
    private void CopyRectTransform_Func(RectTransform _sourceRtrf, RectTransform _targetRtrf)
    {
        if (_sourceRtrf == null)
        {
            return;
        }

        if (_targetRtrf == null)
        {
            return;
        }

        _targetRtrf.anchorMin = _sourceRtrf.anchorMin;
        _targetRtrf.anchorMax = _sourceRtrf.anchorMax;
        _targetRtrf.pivot = _sourceRtrf.pivot;
        _targetRtrf.offsetMin = _sourceRtrf.offsetMin;
        _targetRtrf.offsetMax = _sourceRtrf.offsetMax;
        _targetRtrf.anchoredPosition = _sourceRtrf.anchoredPosition;
        _targetRtrf.localScale = _sourceRtrf.localScale;
        _targetRtrf.localRotation = _sourceRtrf.localRotation;
    }

    /// <summary>
    /// The first call records the book's sibling index, whatever the argument. true makes the book
    /// the last sibling. false restores the recorded index, which is skipped if the parent now has
    /// too few children for it.
    /// </summary>
    private void SetBookProOverlay_Func(bool _isOverlay)
    {
        if (bookPro == null)
        {
            return;
        }

        Transform bookTrf = bookPro.transform;

        if (bookTrf == null)
        {
            return;
        }

        if (bookTrf.parent == null)
        {
            return;
        }

        if (bookProDefaultSiblingIndex < 0)
        {
            bookProDefaultSiblingIndex = bookTrf.GetSiblingIndex();
        }

        if (_isOverlay == true)
        {
            bookTrf.SetAsLastSibling();
            return;
        }

        if ((0 <= bookProDefaultSiblingIndex) && (bookProDefaultSiblingIndex < bookTrf.parent.childCount))
        {
            bookTrf.SetSiblingIndex(bookProDefaultSiblingIndex);
        }
    }

    /// <summary>
    /// Turns off page transparency and all four shadows, and gives each paper's front and back a
    /// plain colour with no sprite; runs before every SetInstant_Func and flip.
    /// </summary>
    private void PrepareBookPageVisuals_Func()
    {
        if (bookPro == null)
        {
            return;
        }

        if (bookPro.papers == null)
        {
            return;
        }

        bookPro.hasTransparentPages = false;
        DisableBookShadow_Func();

        for (int iter = 0; iter < bookPro.papers.Length; iter++)
        {
            Paper paper = bookPro.papers[iter];

            PrepareBookPageSurface_Func(paper.Front);
            PrepareBookPageSurface_Func(paper.Back);
        }
    }

    private void DisableBookShadow_Func()
    {
        if (bookPro == null)
        {
            return;
        }

        bookPro.enableShadowEffect = false;
        SetShadowActive_Func(bookPro.Shadow, false);
        SetShadowActive_Func(bookPro.ShadowLTR, false);
        SetShadowActive_Func(bookPro.LeftPageShadow, false);
        SetShadowActive_Func(bookPro.RightPageShadow, false);
    }

    private void SetShadowActive_Func(Graphic _shadowGraphic, bool _isActive)
    {
        if (_shadowGraphic == null)
        {
            return;
        }

        _shadowGraphic.gameObject.SetActive(_isActive);
    }

    /// <summary>
    /// Each paper's front gets a clone of the right view and its back a clone of the left. Papers
    /// that already hold a UI_DiaryPageView keep it, so repeated calls add nothing.
    /// </summary>
    private void EnsureRuntimeBookPaperViews_Func()
    {
        if (bookPro == null)
        {
            return;
        }

        if (bookPro.papers == null)
        {
            return;
        }

        for (int iter = 0; iter < bookPro.papers.Length; iter++)
        {
            Paper paper = bookPro.papers[iter];

            EnsureRuntimeBookPageView_Func(paper.Front, rightPageView, "Runtime_RightPageView");
            EnsureRuntimeBookPageView_Func(paper.Back, leftPageView, "Runtime_LeftPageView");
        }
    }

    private UI_DiaryPageView EnsureRuntimeBookPageView_Func(GameObject _pageObj, UI_DiaryPageView _sourceView, string _cloneName)
    {
        if (_pageObj == null)
        {
            return null;
        }

        if (_sourceView == null)
        {
            return null;
        }

        // Inactive children are searched too, so a hidden existing view is reused rather than
        // duplicated.
        UI_DiaryPageView existView = _pageObj.GetComponentInChildren<UI_DiaryPageView>(true);

        if (existView != null)
        {
            ConfigureRuntimeBookPageView_Func(existView.gameObject);
            return existView;
        }

        GameObject cloneObj = Instantiate(_sourceView.gameObject, _pageObj.transform, false);
        cloneObj.name = _cloneName;
        cloneObj.SetActive(true);

        ConfigureRuntimeBookPageView_Func(cloneObj);

        return cloneObj.GetComponent<UI_DiaryPageView>();
    }

    /// <summary>
    /// Stretches the view to fill its page, then strips its input.
    /// </summary>
    private void ConfigureRuntimeBookPageView_Func(GameObject _pageViewObj)
    {
        if (_pageViewObj == null)
        {
            return;
        }

        RectTransform rectTrf = _pageViewObj.transform as RectTransform;

        if (rectTrf != null)
        {
            rectTrf.anchorMin = Vector2.zero;
            rectTrf.anchorMax = Vector2.one;
            rectTrf.pivot = new Vector2(0.5f, 0.5f);
            rectTrf.offsetMin = Vector2.zero;
            rectTrf.offsetMax = Vector2.zero;
            rectTrf.anchoredPosition = Vector2.zero;
            rectTrf.localScale = Vector3.one;
            rectTrf.localRotation = Quaternion.identity;
        }

        ConfigureRuntimePageViewInput_Func(_pageViewObj);
    }

    /// <summary>
    /// Deactivates every descendant whose name starts with Next_Btn and turns off raycasts on all
    /// graphics, so copies display content but cannot be hit by pointer input.
    /// </summary>
    private void ConfigureRuntimePageViewInput_Func(GameObject _pageViewObj)
    {
        if (_pageViewObj == null)
        {
            return;
        }

        Transform[] allTrfs = _pageViewObj.GetComponentsInChildren<Transform>(true);

        for (int iter = 0; iter < allTrfs.Length; iter++)
        {
            if (allTrfs[iter].name.StartsWith("Next_Btn") == true)
            {
                allTrfs[iter].gameObject.SetActive(false);
            }
        }

        Graphic[] graphics = _pageViewObj.GetComponentsInChildren<Graphic>(true);

        for (int iter = 0; iter < graphics.Length; iter++)
        {
            graphics[iter].raycastTarget = false;
        }
    }

    /// <summary>
    /// Paper i shows entry i on its front and entry i + 1 on its back. With 2 papers and 3 entries,
    /// paper 0 shows 0 and 1, and paper 1 shows 1 and 2. With only 2 entries, paper 1's back gets
    /// null and is blanked.
    /// </summary>
    private void BindBookPaperViewsBySpreadRoles_Func()
    {
        if (bookPro == null)
        {
            return;
        }

        if (bookPro.papers == null)
        {
            return;
        }

        for (int paperIndex = 0; paperIndex < bookPro.papers.Length; paperIndex++)
        {
            Paper paper = bookPro.papers[paperIndex];

            DiaryData rightSourceData = GetDiaryDataOrNull_Func(paperIndex, cachedDataList);
            SetBookPageViewData_Func(paper.Front, rightSourceData, false);

            DiaryData leftSourceData = GetDiaryDataOrNull_Func(paperIndex + 1, cachedDataList);
            SetBookPageViewData_Func(paper.Back, leftSourceData, false);
        }
    }

    /// <summary>
    /// The view is activated before it is filled; a null entry leaves it active but blanked by the
    /// page view.
    /// </summary>
    private void SetBookPageViewData_Func(GameObject _pageObj, DiaryData _diaryData, bool _shouldAnimate)
    {
        if (_pageObj == null)
        {
            return;
        }

        UI_DiaryPageView pageView = _pageObj.GetComponentInChildren<UI_DiaryPageView>(true);

        if (pageView == null)
        {
            return;
        }

        pageView.gameObject.SetActive(true);
        pageView.OnDiaryPageChanged_Func(_diaryData, _shouldAnimate);
    }

    /// <summary>
    /// The page Image is the paper sheet: its sprite is cleared, it takes the configured paper
    /// colour and stops catching raycasts. Where the page has a Mask, showMaskGraphic keeps that
    /// colour visible while still clipping the page view.
    /// </summary>
    private void PrepareBookPageSurface_Func(GameObject _pageObj)
    {
        if (_pageObj == null)
        {
            return;
        }

        Image image = _pageObj.GetComponent<Image>();

        if (image != null)
        {
            image.sprite = null;
            image.color = DataBase_Manager.Instance.GetDiary.presentationData.GetBookPagePaperColor;
            image.raycastTarget = false;
        }

        Mask mask = _pageObj.GetComponent<Mask>();

        if (mask != null)
        {
            mask.showMaskGraphic = true;
        }
    }
}
