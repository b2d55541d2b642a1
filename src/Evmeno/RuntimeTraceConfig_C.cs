/*
 * Stores the runtime trace settings as a Unity asset: on/off flags, the snapshot interval, group
 * filter texts, limits for scoped detail capture, a root path data reference, and a list that maps
 * group ids to display labels. GetGroupLabelKo_Func reads that list to find a label.
 * ApplyNewInstanceDefaults_Func fills the list with fifteen default labels, but only when the list
 * is empty, so labels that were already edited are kept.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Evmeno
{
    [CreateAssetMenu(
        fileName = "RuntimeTraceConfig",
        menuName = "Evmeno/Editor/RuntimeTrace/RuntimeTraceConfig",
        order = 520)]
    public sealed class RuntimeTraceConfig_C : ScriptableObject
    {
        [SerializeField] public bool isEnabled = false;
        [SerializeField] public bool isDefaultConsoleMirrorEnabled = false;
        [SerializeField] public float snapshotIntervalSeconds = 1.0f;
        [SerializeField] public string includedGroupText;
        [SerializeField] public string excludedGroupText;
        [SerializeField] public string scopedDetailGroupText;
        [SerializeField] public float scopedDetailDurationSeconds = 5.0f;
        [SerializeField] public int scopedDetailMaxEventCount = 300;
        [SerializeField] public string scopedDetailSourceText = "human";
        [SerializeField] public string scopedDetailNoteText;
        [SerializeField] public StringData_C rootRelativePathData;
        [SerializeField]
        public List<RuntimeTraceGroupLabel_C> groupLabelList = new List<RuntimeTraceGroupLabel_C>();

        /// <summary>
        /// Scans the list in order and returns the label of the first entry whose id matches,
        /// ignoring case, so "SKILL" finds "skill". It returns null for a blank id, a null list, no
        /// match, or a blank label. If the first match has a blank label, the result is null even
        /// when a later duplicate entry has text.
        /// </summary>
        public string GetGroupLabelKo_Func(string _groupId)
        {
            if(string.IsNullOrWhiteSpace(_groupId) || groupLabelList == null)
            {
                return null;
            }

            foreach(RuntimeTraceGroupLabel_C item in groupLabelList)
            {
                if(item == null || string.IsNullOrWhiteSpace(item.groupId))
                {
                    continue;
                }

                if(!string.Equals(item.groupId, _groupId, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                return string.IsNullOrWhiteSpace(item.labelKo) ? null : item.labelKo;
            }

            return null;
        }

        public void ApplyNewInstanceDefaults_Func()
        {
            SeedDefaultKoreanGroupLabelsIfEmpty_Func();
        }

        /// <summary>
        /// A null list is replaced with an empty one so the adds below cannot throw. The early
        /// return keeps repeated calls from adding duplicate entries.
        /// </summary>
        void SeedDefaultKoreanGroupLabelsIfEmpty_Func()
        {
            if(groupLabelList == null)
            {
                groupLabelList = new List<RuntimeTraceGroupLabel_C>();
            }

            if(groupLabelList.Count > 0)
            {
                return;
            }

            // Appends one id and label pair to groupLabelList.
            void _Add_Func(string _id, string _ko)
            {
                groupLabelList.Add(
                    new RuntimeTraceGroupLabel_C
                    {
                        groupId = _id,
                        labelKo = _ko
                    });
            }

            _Add_Func("choice", "선택");
            _Add_Func("control", "제어");
            _Add_Func("diagnostic", "진단");
            _Add_Func("growth", "성장");
            _Add_Func("ingame", "인게임");
            _Add_Func("lobby", "로비");
            _Add_Func("makchin", "코어");
            _Add_Func("popup", "팝업");
            _Add_Func("projectile", "투사체");
            _Add_Func("ready", "준비");
            _Add_Func("result", "결과");
            _Add_Func("skill", "스킬");
            _Add_Func("status_effect", "상태효과");
            _Add_Func("monster", "몬스터");
            _Add_Func("hero", "영웅");
        }
    }
}
