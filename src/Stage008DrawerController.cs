/*
 * Switches a drawer between open and closed by swapping its open and closed objects, enabling its
 * containment colliders and occupancy trigger only while open, and resizing its input box
 * collider. Callers report objects entering and leaving through the OnDrawerOccupancy methods;
 * only active items whose key, name or object name contains a close-block keyword are recorded.
 * TryCloseDrawer_Func and ToggleDrawer_Func refuse to close while any recorded item is still a
 * valid target, and play a blocked-close animation instead. CloseDrawer_Func skips that check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("빨간공/스테이지/Stage008/서랍 컨트롤러")]
public class Stage008DrawerController : MonoBehaviour
{
    public const string Str = "서랍 컨트롤러";

    [Header("Opened Drawer Physics")]
    [SerializeField] private Collider2D[] openedContainmentColliderArr = new Collider2D[0];
    /// <summary>
    /// The input box is 1.68 by 0.76 centered at y -0.105 when closed, and shrinks to a 1.68 by
    /// 0.16 strip at y -0.4 when open.
    /// </summary>
    [SerializeField] private Vector2 closedInputColliderOffset = new Vector2(0.0f, -0.105f);
    [SerializeField] private Vector2 closedInputColliderSize = new Vector2(1.68f, 0.76f);
    [SerializeField] private Vector2 openedInputColliderOffset = new Vector2(0.0f, -0.4f);
    [SerializeField] private Vector2 openedInputColliderSize = new Vector2(1.68f, 0.16f);
    /// <summary>
    /// When this is empty, the Animation's default clip is played instead.
    /// </summary>
    [SerializeField] private string blockedCloseAnimationName = string.Empty;
    [Header("Close Block Targets")]
    [SerializeField] private string[] closeBlockKeywordArr = new string[] { "Ball", "RedBall", "Tissue", "티슈", "물티슈" };

    /// <summary>
    /// Props and plain GameObjects are tracked separately; either set being non-empty blocks
    /// closing.
    /// </summary>
    private readonly HashSet<Prop_Script> containedPropSet = new HashSet<Prop_Script>();
    private readonly HashSet<GameObject> containedObjectSet = new HashSet<GameObject>();

    [Header("Drawer State")]
    [SerializeField] private GameObject drawerCloseObj;
    [SerializeField] private GameObject drawerOpenObj;
    [SerializeField] private bool isOpenOnAwake = false;
    [SerializeField] private Collider2D occupancyTrigger;

    [Header("Drawer Input Collider")]
    [SerializeField] private BoxCollider2D drawerInputCollider;

    [Header("Blocked Close Animation")]
    [SerializeField] private Animation blockedCloseAnimation;

    private bool isOpen = false;
    /// <summary>
    /// Counts every blocked close attempt, even when no animation is assigned.
    /// </summary>
    private int blockedClosePlayCount = 0;


    public bool IsOpen => isOpen;
    public bool IsCloseBlocked => IsCloseBlocked_Func();
    public int BlockedClosePlayCount => blockedClosePlayCount;

    private void Awake()
    {
        // Applies the initial state so that visuals and colliders match isOpenOnAwake from the
        // start.
        ApplyOpenState_Func(isOpenOnAwake, true);
    }

    /// <summary>열려 있으면 닫고, 닫혀 있으면 여는 서랍 토글</summary>
    public void ToggleDrawer_Func()
    {
        if (isOpen)
        {
            TryCloseDrawer_Func();
            return;
        }

        OpenDrawer_Func();
    }

    public void OpenDrawer_Func()
    {
        ApplyOpenState_Func(true, false);
    }

    /// <summary>
    /// Returns false, and plays the blocked feedback, when the drawer cannot close.
    /// </summary>
    public bool TryCloseDrawer_Func()
    {
        if (IsCloseBlocked_Func())
        {
            PlayBlockedClose_Func();
            return false;
        }

        CloseDrawer_Func();
        return true;
    }

    /// <summary>
    /// Closes without checking for items inside.
    /// </summary>
    public void CloseDrawer_Func()
    {
        ApplyOpenState_Func(false, false);
    }

    /// <summary>
    /// Non-targets are never recorded. Repeated entries of the same prop are ignored by the set.
    /// </summary>
    public void OnDrawerOccupancyEnter_Func(Prop_Script _prop)
    {
        if (!IsCloseBlockTarget_Func(_prop)) return;
        containedPropSet.Add(_prop);
    }

    /// <summary>
    /// Removes the item whether or not it still matches a keyword.
    /// </summary>
    public void OnDrawerOccupancyExit_Func(Prop_Script _prop)
    {
        if (_prop == null) return;
        containedPropSet.Remove(_prop);
    }

    public void OnDrawerOccupancyEnter_Func(GameObject _obj)
    {
        if (!IsCloseBlockTarget_Func(_obj)) return;
        containedObjectSet.Add(_obj);
    }

    public void OnDrawerOccupancyExit_Func(GameObject _obj)
    {
        if (_obj == null) return;
        containedObjectSet.Remove(_obj);
    }

    public void PlayBlockedClose_Func()
    {
        blockedClosePlayCount++;
        if (blockedCloseAnimation == null) return;

        if (!string.IsNullOrEmpty(blockedCloseAnimationName))
        {
            blockedCloseAnimation.Play(blockedCloseAnimationName);
            return;
        }

        blockedCloseAnimation.Play();
    }

    /// <summary>
    /// The contained sets are not cleared here; they are only pruned when closing is checked.
    /// </summary>
    private void ApplyOpenState_Func(bool _isOpen, bool _isInit)
    {
        isOpen = _isOpen;
        if (drawerCloseObj != null)
            drawerCloseObj.SetActive(!_isOpen);

        if (drawerOpenObj != null)
            drawerOpenObj.SetActive(_isOpen);

        SetColliderArrEnabled_Func(openedContainmentColliderArr, _isOpen);

        if (occupancyTrigger != null)
            occupancyTrigger.enabled = _isOpen;

        if (drawerInputCollider != null)
        {
            drawerInputCollider.offset = _isOpen ? openedInputColliderOffset : closedInputColliderOffset;
            drawerInputCollider.size = _isOpen ? openedInputColliderSize : closedInputColliderSize;
        }
    }

    private void SetColliderArrEnabled_Func(Collider2D[] _colliderArr, bool _isEnabled)
    {
        if (_colliderArr == null) return;

        for (int i = 0; i < _colliderArr.Length; i++)
        {
            Collider2D collider2D = _colliderArr[i];
            if (collider2D == null) continue;

            collider2D.enabled = _isEnabled;
        }
    }

    /// <summary>
    /// Stale entries are pruned before counting, so items that were deactivated or destroyed
    /// without an exit call stop blocking.
    /// </summary>
    private bool IsCloseBlocked_Func()
    {
        RemoveInvalidContainedProp_Func();
        RemoveInvalidContainedObject_Func();
        return containedPropSet.Count > 0 || containedObjectSet.Count > 0;
    }

    /// <summary>
    /// Entries are collected into a list first, because the set cannot be modified while it is
    /// being enumerated. The list is only allocated when something needs removing.
    /// </summary>
    private void RemoveInvalidContainedProp_Func()
    {
        if (containedPropSet.Count == 0) return;

        List<Prop_Script> removePropList = null;

        foreach (Prop_Script prop in containedPropSet)
        {
            if (IsCloseBlockTarget_Func(prop)) continue;

            if (removePropList == null)
                removePropList = new List<Prop_Script>();

            removePropList.Add(prop);
        }

        if (removePropList == null) return;

        for (int i = 0; i < removePropList.Count; i++)
        {
            containedPropSet.Remove(removePropList[i]);
        }
    }

    private void RemoveInvalidContainedObject_Func()
    {
        if (containedObjectSet.Count == 0) return;

        List<GameObject> removeObjectList = null;

        foreach (GameObject obj in containedObjectSet)
        {
            if (IsCloseBlockTarget_Func(obj)) continue;

            if (removeObjectList == null)
                removeObjectList = new List<GameObject>();

            removeObjectList.Add(obj);
        }

        if (removeObjectList == null) return;

        for (int i = 0; i < removeObjectList.Count; i++)
        {
            containedObjectSet.Remove(removeObjectList[i]);
        }
    }

    /// <summary>
    /// An inactive prop never blocks. For example, a prop key of "RedBall_01" matches the keyword
    /// "Ball".
    /// </summary>
    private bool IsCloseBlockTarget_Func(Prop_Script _prop)
    {
        if (_prop == null || !_prop.gameObject.activeInHierarchy) return false;

        string propKey = _prop.GetPropKey;
        string propName = _prop.GetPropName;

        // With no keywords, any active prop counts as a blocker.
        if (closeBlockKeywordArr == null || closeBlockKeywordArr.Length == 0) return true;

        for (int i = 0; i < closeBlockKeywordArr.Length; i++)
        {
            string keyword = closeBlockKeywordArr[i];
            if (string.IsNullOrEmpty(keyword)) continue;

            if (!string.IsNullOrEmpty(propKey) &&
                propKey.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return true;
            }

            if (!string.IsNullOrEmpty(propName) &&
                propName.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Only the object's name is matched; e.g. "물티슈_02" contains "티슈".
    /// </summary>
    private bool IsCloseBlockTarget_Func(GameObject _obj)
    {
        if (_obj == null || !_obj.activeInHierarchy) return false;
        if (closeBlockKeywordArr == null || closeBlockKeywordArr.Length == 0) return true;

        string objName = _obj.name;

        for (int i = 0; i < closeBlockKeywordArr.Length; i++)
        {
            string keyword = closeBlockKeywordArr[i];
            if (string.IsNullOrEmpty(keyword)) continue;

            if (!string.IsNullOrEmpty(objName) &&
                objName.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return true;
            }
        }

        return false;
    }
}
