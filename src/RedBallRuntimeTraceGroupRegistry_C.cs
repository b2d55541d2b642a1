/*
 * Holds a serialized list of trace group labels on a ScriptableObject asset, with fixed asset
 * paths for it and for a trace config. The private helpers build a cleaned, deduplicated and
 * sorted copy of the list, and compare two such lists entry by entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Evmeno;

[CreateAssetMenu(fileName = "RedBallRuntimeTraceGroupRegistry", menuName = "RedBall/RuntimeTrace/GroupRegistry", order = 520)]
public sealed class RedBallRuntimeTraceGroupRegistry_C : ScriptableObject
{
    #region Const
    public const string AssetPath = "Assets/3_Resources/Library_C/RuntimeTrace/RedBallRuntimeTraceGroupRegistry.asset";
    public const string RuntimeTraceConfigAssetPath = "Assets/3_Resources/Library_C/RuntimeTrace/RuntimeTraceConfig.asset";
    #endregion

    #region Values [Serialize]
    [SerializeField] private List<RuntimeTraceGroupLabel_C> groupLabelList = new();
    #endregion

    #region MView
    public IReadOnlyList<RuntimeTraceGroupLabel_C> GetGroupLabelList => groupLabelList;
    #endregion

    #region Logic
    private List<RuntimeTraceGroupLabel_C> BuildNormalizedGroupLabelList_Func()
    {
        var _resultList = new List<RuntimeTraceGroupLabel_C>();
        if (groupLabelList == null)
            return _resultList;

        foreach (var _groupLabel in groupLabelList)
        {
            if (_groupLabel == null)
                continue;
            if (string.IsNullOrWhiteSpace(_groupLabel.groupId))
                continue;

            var _groupId = _groupLabel.groupId.Trim();
            // Matching ignores case, and a later duplicate replaces the earlier entry in place.
            // For example, " Audio " then "audio" with label "Sound" leave one entry, id "audio",
            // label "Sound".
            var _existingIndex = _resultList.FindIndex(_item => string.Equals(_item.groupId, _groupId, StringComparison.OrdinalIgnoreCase));
            var _normalizedLabel = new RuntimeTraceGroupLabel_C
            {
                groupId = _groupId,
                labelKo = string.IsNullOrWhiteSpace(_groupLabel.labelKo) ? _groupId : _groupLabel.labelKo.Trim()
            };
            if (_existingIndex < 0)
            {
                _resultList.Add(_normalizedLabel);
                continue;
            }

            _resultList[_existingIndex] = _normalizedLabel;
        }

        // Sorting ignores case, so the result order does not depend on input order.
        _resultList.Sort((_left, _right) => string.Compare(_left.groupId, _right.groupId, StringComparison.OrdinalIgnoreCase));
        return _resultList;
    }

    private static bool IsSameGroupLabelList_Func(List<RuntimeTraceGroupLabel_C> _leftList, List<RuntimeTraceGroupLabel_C> _rightList)
    {
        // A null list counts as empty, so null and an empty list compare equal.
        var _leftCount = _leftList != null ? _leftList.Count : 0;
        var _rightCount = _rightList != null ? _rightList.Count : 0;
        if (_leftCount != _rightCount)
            return false;

        for (var _index = 0; _index < _leftCount; _index++)
        {
            var _left = _leftList[_index];
            var _right = _rightList[_index];
            // Unlike the build step, this comparison is case sensitive, and a null item reads as
            // an empty id and label.
            if (!string.Equals(_left != null ? _left.groupId : string.Empty, _right != null ? _right.groupId : string.Empty, StringComparison.Ordinal))
                return false;
            if (!string.Equals(_left != null ? _left.labelKo : string.Empty, _right != null ? _right.labelKo : string.Empty, StringComparison.Ordinal))
                return false;
        }

        return true;
    }
    #endregion
}
