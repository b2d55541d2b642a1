/*
 * Regression tests that build a scene through SceneRun or put objects together by hand, drive them
 * with clicks, drags and engine steps, and check one result each. Private fields are filled by
 * name through SceneBuilder.SetField_Func, as the inspector would fill them. The tests share the
 * engine's static state, so they belong to the "Engine" collection, and xUnit runs the tests of
 * one collection one after another.
 */
using System.Collections.Generic;
using System.Reflection;
using Evmeno.DynamicData;
using Evmeno.EventSystem;
using Evmeno.Option;
using Evmeno.UI;
using Host;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using ActionType = EventDriven.ActionType;
using InfiniteNum = Evmeno.Infinite.Infinite;

namespace Game.Tests
{
    /// <summary>
    /// Slips that gave wrong results on the jobs' paths, in the game and framework code and in the added code.
    /// </summary>
    [Collection("Engine")]
    public class SlipTests
    {
        /// <summary>
        /// The framework's language popup is abstract; a popup prefab would hold one of its own.
        /// </summary>
        private class LanguagePopup : UI_LanguagePopup_Script { }

        /// <summary>
        /// A concrete select button for the popup test: it draws no toggle and uses the enum
        /// member's name as its label.
        /// </summary>
        private class LanguageSelectBtn : UI_LanguageSelectBtn_Script
        {
            protected override void SetToggle_Func(bool _isSelected, bool _isInit = false) { }
            protected override string GetLanguageText_Func(SystemLanguage _language) => _language.ToString();
        }

        // ---------- game and framework code ----------
        [Fact]
        public void ReleasingADraggedPropRunsItsDragEndAndStopsTheDrag()
        {
            Transform root = SceneRun.Start_Func();
            // The container is added to the stage prefab in the stage table before Continue is
            // pressed, so the stage spawned from that prefab already carries the drag-end module.
            GameObject prefabPropObj = DataBase_Manager.Instance.GetStage.GetDataArr[0].mainStageClass.transform.Find("Prop").gameObject;
            // The clip lasts 5 s, but the drag runs only 2 s before release and 0.1 s after it, so
            // the clip must still be playing when it is checked.
            AnimationClip dropClip = new AnimationClip { name = "Drop", length = 5f };
            SceneBuilder.SetField_Func(prefabPropObj.GetComponent<Prop_Script>(), "dragEndComponentContainer",
                SceneRun.Container_Func(prefabPropObj, ActionType.DragEnd, new IConditionComponent[0], SceneRun.AnimationPlay_Func(prefabPropObj, dropClip)));
            EventSystem.Click(root.Find("UI_MainCanvs_Manager/UI_Title/Btn_Continue").gameObject);
            // The 5 s give Continue time to leave the title and bring in stage 1.
            EngineLoop.RunSeconds(5f);

            GameObject propObj = IngameSystem_Manager.Instance.GetCurrentStageClass.transform.Find("Prop").gameObject;
            SceneRun.Drag_Func(propObj, propObj.transform.position + Vector3.right, 0.1f);

            Assert.True(propObj.GetComponent<ActionModule_AnimationPlay_Script>().GetComponent<Animation>().IsPlaying("Drop"));
            // After the release the input manager must no longer hold a drag.
            Assert.False(InputSystem_Manager.Instance.IsDragging);
        }

        [Fact]
        public void TitleCheatUnlocksEveryStageForTheNextStart()
        {
            string savePath = SceneRun.NewSavePath_Func();
            // The cheat is pressed on the first start; the second start on the same save path
            // reloads from those saves, so the asserts read only values that were saved.
            EventSystem.Click(SceneRun.Start_Func(savePath).Find("UI_MainCanvs_Manager/UI_Title/Btn_Cheat").gameObject);

            SceneRun.Start_Func(savePath);

            Assert.Equal(999, UserSystem_Manager.Instance.GetWealth.GetQuantity_Func(WealthType.Piece));
            // An unlocked ID equal to the number of stage rows means every row is unlocked.
            Assert.Equal(DataBase_Manager.Instance.GetStage.GetDataArr.Length, UserSystem_Manager.Instance.stage.GetLastUnlockStageID);
        }

        [Fact]
        public void LanguagePopupCloseTakesItAndItsButtonsDown()
        {
            SceneRun.Start_Func();
            LanguagePopup popup = new GameObject("LanguagePopup").AddComponent<LanguagePopup>();
            LanguageSelectBtn button = SceneRun.Child_Func(popup.transform, "Btn_English", Vector3.zero).AddComponent<LanguageSelectBtn>();
            SceneBuilder.SetField_Func(popup, "languageButtonArr", new UI_LanguageSelectBtn_Script[] { button });
            // Init and Activate come before the close, so each flag that is checked was set first.
            popup.Init_Func(0);
            popup.Activate_Func();

            popup.CallBtn_Close_Func();

            Assert.False(popup.IsActivate);
            Assert.False(popup.gameObject.activeSelf);
            Assert.False(button.IsActivate);
        }

        [Fact]
        public void SegmentedGaugeWritesTheValueOnCrossingAndHidesTheBackBarOnTheLastSegment()
        {
            SceneRun.Reset_Func();
            UI_SegmentedGauge_Default gauge = new GameObject("Gauge").AddComponent<UI_SegmentedGauge_Default>();
            List<GameObject> barObjList = new List<GameObject>();
            // Field names come from the loop string: "foreground" fills foregroundGaugeRectTrf and
            // foregroundGauge, and likewise for "background".
            foreach (string barName in new[] { "foreground", "background" })
            {
                GameObject barObj = SceneRun.Child_Func(gauge.transform, barName, Vector3.zero);
                GaugeControl_SFI bar = barObj.AddComponent<GaugeControl_SFI>();
                SceneBuilder.SetField_Func(bar, "fillImg", barObj.AddComponent<SlicedFilledImage>());
                SceneBuilder.SetField_Func(gauge, barName + "GaugeRectTrf", barObj.AddComponent<RectTransform>());
                SceneBuilder.SetField_Func(gauge, barName + "Gauge", bar);
                barObjList.Add(barObj);
            }
            TextMeshProUGUI valueTmp = SceneRun.Child_Func(gauge.transform, "Value", Vector3.zero).AddComponent<TextMeshProUGUI>();
            SceneBuilder.SetField_Func(gauge, "valueTmp", valueTmp);
            gauge.Init_Func(0);
            gauge.Activate_Func();

            // 100 in five segments of 20: 50 lies in the third, 10 in the last.
            gauge.SetValue_Func(50f, 0f);
            Assert.Equal("50 / 100", valueTmp.text);
            gauge.SetValue_Func(10f, 0f);
            // The 1 s lets the bar changes run to their end before anything is checked.
            EngineLoop.RunSeconds(1f);

            Assert.Equal("10 / 100", valueTmp.text);
            // In the last segment only one bar stays active, since the back bar is hidden.
            Assert.Single(barObjList.FindAll(_barObj => _barObj.activeSelf));

            // Healing out of the last segment shows both bars again.
            gauge.SetValue_Func(50f, 0f);
            EngineLoop.RunSeconds(1f);
            Assert.All(barObjList, _barObj => Assert.True(_barObj.activeSelf));

            // 90 crosses into the first segment at half fill; 85, given while the old bar still drains, is a quarter.
            gauge.SetValue_Func(90f, 0f);
            EngineLoop.RunSeconds(0.1f);
            gauge.SetValue_Func(85f, 0f);
            EngineLoop.RunSeconds(1f);
            // Segment 80–100 is 20 wide: 90 gives (90 − 80) / 20 = 0.5, and 85 gives (85 − 80) /
            // 20 = 0.25.
            Assert.Contains(barObjList, _barObj => _barObj.GetComponent<SlicedFilledImage>().fillAmount == 0.25f);
        }

        [Fact]
        public void DebugLogModulePrintsItsText()
        {
            SceneRun.Reset_Func();
            ActionModule_DebugLog_Script debugLog = new GameObject("DebugLog").AddComponent<ActionModule_DebugLog_Script>();
            SceneBuilder.SetField_Func(debugLog, "logStr", "Oven opened");
            // ConsoleOutput_Func swaps Console.Out only while the call runs, so the text is caught
            // only if the module writes it to the console during the call.
            string output = SceneRun.ConsoleOutput_Func(() => debugLog.OnAction_Func(ActionType.DyDataCall));

            Assert.Contains("Oven opened", output);
        }

        [Fact]
        public void EventKeysPrintTheirIds()
        {
            // Integers cast to the key enums must print as their numbers, not as member names.
            Assert.Equal("3", ((IEventKey)(BeginType)3).ToString_Func());
            Assert.Equal("4", ((IEventKey)(ConditionType)4).ToString_Func());
            // The member with value 2000000000 checks that a large value also prints in full.
            Assert.Equal("2000000000", ((IEventKey)(Evmeno.EventSystem.ActionType)Evmeno.EventSystem.ActionType.다이얼로그).ToString_Func());
        }

        [Fact]
        public void DynamicValueGoesBackToThePoolOnceWhenItsDataIsCollected()
        {
            DynamicData oldData = DynamicData.Get("Old");
            oldData.SetValue_Func(1, "count");
            // This keeps a reference to the pooled value, so it can be compared after the data
            // holding it is despawned.
            oldData.TryGetValue(0, out DynamicValueInt value);
            // Collected data hands its values back (~DynamicData); a new event takes the value before it is collected itself.
            oldData.Despawn_Func();
            DynamicData newData = DynamicData.Get("New");
            newData.SetValue_Func(2, "count");
            Assert.True(newData.TryGetValue(0, out DynamicValueInt newValue));
            // Same shows the pool gave the old value object to the new data.
            Assert.Same(value, newValue);

            // This calls the value's own finalizer by reflection, as a late garbage collection
            // would.
            value.GetType().GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);

            Assert.Equal(2, newData.GetValue_Func<int>("count"));
            // The new data still reads 2, and the pool does not hand the value out again, so the
            // finalizer did not return the value a second time while the new data owns it.
            Assert.NotSame(value, DynamicDataPoolManager.Instance.SpawnValue_Func<DynamicValueInt>(null));
        }

        // ---------- added code ----------
        [Fact]
        public void TitleShowsTheSavedLanguagesLogoAtStart()
        {
            string savePath = SceneRun.NewSavePath_Func();
            SceneRun.Start_Func(savePath);
            // The language is saved on the first run, so the next build starts with Korean already
            // saved.
            UserSystem_Manager.Instance.GetCommon.SetLanguage_Func(SystemLanguage.Korean, false, true);
            // The scene is built but not activated, so the logo table can be replaced before the
            // title's start code reads it.
            GameObject root = SceneRun.Build_Func(savePath);
            Sprite koreanLogo = new Sprite { name = "KoreanLogo" };
            SceneBuilder.SetField_Func(Resources.Load<DB_TitleLogoLocalizeDataGroup>(nameof(DB_TitleLogoLocalizeDataGroup)), "languageLogoDic",
                new Dictionary<SystemLanguage, Sprite> { { SystemLanguage.Korean, koreanLogo } });

            root.SetActive(true);
            EngineLoop.Step();

            // The title logo must be the sprite mapped to the saved language.
            Assert.Same(koreanLogo, root.transform.Find("UI_MainCanvs_Manager/UI_Title/TitleLogo").GetComponent<UnityEngine.UI.Image>().sprite);
        }

        [Fact]
        public void InfiniteWealthIsSpentWhenItCoversTheCost()
        {
            // Wealth_C runs over a plain dictionary through four delegates: get, set, add and
            // subtract.
            Dictionary<WealthType, InfiniteNum> quantityDic = new Dictionary<WealthType, InfiniteNum> { { WealthType.Piece, 5 } };
            UserSystem_Manager.Wealth_C<WealthType, InfiniteNum> wealth = new UserSystem_Manager.Wealth_C<WealthType, InfiniteNum>(
                _type => quantityDic[_type], (_type, _quantity) => quantityDic[_type] = _quantity, (_a, _b) => _a + _b, (_a, _b) => _a - _b);

            // A cost of 6 against 5 must be refused.
            Assert.False(wealth.TryOnSpend_Func(WealthType.Piece, 6, false, false, true));
            Assert.True(wealth.TryOnSpend_Func(WealthType.Piece, 5, false, false, true));
            // Spending exactly the 5 held must succeed and leave the quantity empty.
            Assert.True(quantityDic[WealthType.Piece].IsEmpty);
        }
    }
}
