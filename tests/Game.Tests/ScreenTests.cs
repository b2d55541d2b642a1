/*
 * Builds single framework components on bare game objects, fills their serialized fields by
 * reflection through SceneBuilder.SetField_Func, and checks how each behaves. Covered are a
 * screen's activate and deactivate phases and callbacks, a loading transition running its work, a
 * dialogue stepping through rows and callbacks, a curve flight reaching its target, purchase
 * results following the store's paid flag, and the runtime trace config following its setting.
 * Tests that need no scene call EngineLoop.Reset alone; those that rely on the scene's managers
 * start a scene run first.
 */
using System.Collections.Generic;
using Evmeno;
using Evmeno.CurveSystem;
using Evmeno.SDK.Purchase;
using Evmeno.UI;
using Host;
using TMPro;
using UnityEngine;
using VirtuosoChallenge;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The framework's screens, loading transitions, dialogue, curve flights and the store in front of purchases.
    /// </summary>
    [Collection("Engine")]
    public class ScreenTests
    {
        /// <summary>
        /// Minimal curve element that gives the curve system its transform and the CurvedClass made
        /// for it; forced deactivation does nothing.
        /// </summary>
        private class CurveElem : ICurveElem
        {
            public CurvedClass curvedClass;
            public Transform trf;

            public string GetCurveGroupKey => "Test";
            public CurvedClass GetCurvedClass => curvedClass;
            public Transform GetCurveTrf => trf;
            public bool IsAutoCurve => true;
            public void OnForcedDeactivate_Func() { }
        }

        /// <summary>
        /// Fixed product data handed to OnPurchase_Func; the same ID string is given for both store
        /// platforms.
        /// </summary>
        private class InappData : IInappData
        {
            public string GetKey => "Test_Product";
            public string GetGoogleID => "test.product";
            public string GetAppleID => "test.product";
            public int GetProductTypeID => 0;
        }

        /// <summary>
        /// Adds an Animation holding one clip per name given; with no names it is an empty
        /// Animation.
        /// </summary>
        private static Animation AddAnimation_Func(GameObject _obj, params string[] _clipNameArr)
        {
            Animation anim = _obj.AddComponent<Animation>();
            foreach (string clipName in _clipNameArr)
            {
                // Each clip lasts 0.5 s, so the one-second runs in these tests pass the end of any
                // single clip.
                anim.AddClip(new AnimationClip { name = clipName, length = 0.5f }, clipName);
            }
            return anim;
        }

        [Fact]
        public void Screen_GoesThroughActivateAndDeactivateInOrder()
        {
            EngineLoop.Reset();
            GameObject obj = new GameObject("Screen");
            UI_Common_C_Script screen = obj.AddComponent<UI_Common_C_Script>();
            SceneBuilder.SetField_Func(screen, "anim", AddAnimation_Func(obj, UI_Script.ActivateStr, UI_Script.DeactivateStr));
            List<string> stepList = new List<string>();
            screen.Subscribe_Func(() => stepList.Add("ActivateDone"), () => stepList.Add("DeactivateDone"));

            // Init leaves the screen object inactive. Activate_Func shows it at once in the
            // activating phase, and only the end of the activate clip, reached within the next
            // second, marks it active and fires ActivateDone.
            screen.Init_Func(0);
            Assert.False(obj.activeSelf);

            screen.Activate_Func();
            Assert.True(obj.activeSelf && screen.IsActivating && screen.IsActivate == false);
            EngineLoop.RunSeconds(1f);
            Assert.True(screen.IsActivate && screen.IsActivating == false);

            // Deactivate keeps the object shown while its clip plays. After the next second the
            // object is hidden, and the step list shows both done callbacks fired once, in order.
            screen.Deactivate_Func();
            Assert.True(obj.activeSelf && screen.IsDeactivating);
            EngineLoop.RunSeconds(1f);

            Assert.False(obj.activeSelf || screen.IsActivate || screen.IsDeactivating);
            Assert.Equal(new[] { "ActivateDone", "DeactivateDone" }, stepList);
        }

        [Fact]
        public void Screen_ReopenedWhileClosingWithoutActivateClip_StaysOpen()
        {
            EngineLoop.Reset();
            GameObject obj = new GameObject("Screen");
            UI_Common_C_Script screen = obj.AddComponent<UI_Common_C_Script>();
            // Only the deactivate clip exists, so the reopen has no activate clip to wait for. A
            // reopen issued during the close should leave the screen shown and active rather than
            // let the pending close hide it.
            SceneBuilder.SetField_Func(screen, "anim", AddAnimation_Func(obj, UI_Script.DeactivateStr));
            screen.Init_Func(0);
            screen.Activate_Func();

            screen.Deactivate_Func();
            screen.Activate_Func();
            EngineLoop.RunSeconds(1f);

            Assert.True(obj.activeSelf && screen.IsActivate);
        }

        [Fact]
        public void TransitionPreset_RunsTheWorkWhenItIsDone()
        {
            SceneRun.Start_Func();
            // This preset is registered for the Retry situation below; its half-second Activate
            // clip lets the transition finish within the one-second run.
            UI_Loading_Transition_Script preset = new GameObject("Preset").AddComponent<UI_Loading_Transition_Script>();
            SceneBuilder.SetField_Func(preset, "anim", AddAnimation_Func(preset.gameObject, UI_Script.ActivateStr));
            StageEntering_Manager stageEntering = new GameObject("StageEntering").AddComponent<StageEntering_Manager>();
            Animation stageEnteringAnim = AddAnimation_Func(stageEntering.gameObject);
            // The stage-entering Animation gets its clip through the clip property instead of a
            // named AddClip.
            stageEnteringAnim.clip = new AnimationClip { name = "StageEntering", length = 0.5f };
            SceneBuilder.SetField_Func(stageEntering, "anim", stageEnteringAnim);
            LoadingSystem_Manager loading = new GameObject("Loading").AddComponent<LoadingSystem_Manager>();
            SceneBuilder.SetField_Func(loading, "stageEnteringManager", stageEntering);
            SceneBuilder.SetField_Func(loading, "situationPresetDic", new Dictionary<LoadingSystem_Manager.TransitionSituation, Evmeno.Loading.UI_Loading_Script>
            {
                { LoadingSystem_Manager.TransitionSituation.Retry, preset },
            });
            loading.Init_Func(0);
            preset.Init_Func(0);
            bool isWorkDone = false;

            // The work callback records whether the manager still reports a transition while the
            // work runs. Right after the call the work has not run yet; within a second it has
            // run, with the transition still reported as on.
            loading.OnLoading_Func(LoadingSystem_Manager.TransitionSituation.Retry, () => isWorkDone = loading.IsTransitioning_Func());
            Assert.True(preset.gameObject.activeSelf && loading.IsActivate && isWorkDone == false);
            EngineLoop.RunSeconds(1f);

            Assert.True(isWorkDone);
            // Once the work is done nothing of the transition remains: the manager is neither
            // transitioning nor active, and the preset is hidden.
            Assert.False(loading.IsTransitioning_Func() || loading.IsActivate || preset.gameObject.activeSelf);
        }

        [Fact]
        public void Dialogue_ShowsItsRowsThroughTheButtonToDone()
        {
            SceneRun.Start_Func();
            // Two rows in one group: the first has one Next-type button with callback key
            // "Callback", the second has none. They replace the dialogue database's rows, and
            // Init_Func is called again so the new rows are taken up.
            DialogueData firstData = new DialogueData
            {
                Key = "Test_1", groupKey = "Test", nameLczKey = "Name", descLczKey = "First",
                dialogueButtonDataArr = new[] { new VirtuosoChallenge.DialogueButtonData { lczKey = "Btn", btnType = Evmeno.Dialogue.BtnType.Next, callbackKey = "Callback" } },
            };
            DialogueData secondData = new DialogueData { Key = "Test_2", groupKey = "Test", nameLczKey = "Name", descLczKey = "Second" };
            SceneBuilder.SetField_Func(DataBase_Manager.Instance.GetDialogue, "dataArr", new[] { firstData, secondData });
            DataBase_Manager.Instance.GetDialogue.Init_Func();

            GameObject uiObj = new GameObject("Dialogue");
            UI_Dialogue_Script ui = uiObj.AddComponent<UI_Dialogue_Script>();
            SceneBuilder.SetField_Func(ui, "anim", AddAnimation_Func(uiObj));
            SceneBuilder.SetField_Func(ui, "idleClip", new AnimationClip { name = "Idle", length = 1f });
            // Each serialized part the dialogue window reads is given a bare object or component.
            SceneBuilder.SetField_Func(ui, "bubbleRtrf", uiObj.AddComponent<RectTransform>());
            SceneBuilder.SetField_Func(ui, "tailObj", new GameObject("Tail"));
            SceneBuilder.SetField_Func(ui, "nameTmp", uiObj.AddComponent<TextMeshProUGUI>());
            TextMeshProUGUI descTmp = new GameObject("Desc").AddComponent<TextMeshProUGUI>();
            SceneBuilder.SetField_Func(ui, "descTmp", descTmp);
            UI_Dialogue_Button btn = new GameObject("Btn").AddComponent<UI_Dialogue_Button>();
            SceneBuilder.SetField_Func(btn, "lczTmp", btn.gameObject.AddComponent<TextMeshProUGUI>());
            SceneBuilder.SetField_Func(ui, "btnArr", new Evmeno.Dialogue.UI_Dialogue_Button[] { btn });
            DialogueSystem_Manager dialogue = new GameObject("DialogueSystem").AddComponent<DialogueSystem_Manager>();
            SceneBuilder.SetField_Func(dialogue, "uiDialogueClass", ui);
            dialogue.Init_Func(0);
            List<string> callList = new List<string>();

            // The button callback records key, button index and row key and returns true. The done
            // callback records group and last row key, which gives "Callback,0,Test_1" then
            // "Done:Test,Test_2".
            dialogue.OnDialogue_Func(Vector2.zero, "Test_1", (_callbackKey, _btnIndex, _dataKey, _groupKey) =>
            {
                callList.Add(_callbackKey + "," + _btnIndex + "," + _dataKey);
                return true;
            }, (_groupKey, _dataKey) => callList.Add("Done:" + _groupKey + "," + _dataKey));
            EngineLoop.RunSeconds(2f);
            Assert.Equal("First", descTmp.text);
            Assert.True(btn.gameObject.activeSelf);

            // The button click moves to the second row, whose lack of buttons hides the button
            // object; the window's Next then ends the talk and hides the window.
            btn.CallBtn_Click_Func();
            EngineLoop.RunSeconds(2f);
            Assert.Equal("Second", descTmp.text);
            Assert.False(btn.gameObject.activeSelf);

            ui.CallBtn_Next_Func();
            EngineLoop.RunSeconds(1f);

            Assert.Equal(new[] { "Callback,0,Test_1", "Done:Test,Test_2" }, callList);
            Assert.False(uiObj.activeSelf);
        }

        [Fact]
        public void CurveElem_FliesAlongACurveAndArrives()
        {
            EngineLoop.Reset();
            CurveSystem_Manager curveSystem = new GameObject("CurveSystem").AddComponent<CurveSystem_Manager>();
            curveSystem.Init_Func(0);
            int arriveCount = 0;
            CurveElem elem = new CurveElem { trf = new GameObject("Elem").transform };
            elem.curvedClass = new CurvedClass(elem, () => arriveCount++, CurveSystem_Manager.Instance, 90f);

            // Flies from the origin to (4,0). After 0.25 s the element has left the straight line
            // (y is not 0) and has not arrived; a second later it sits exactly on the target and
            // the arrive callback has run once.
            curveSystem.OnCurve_Func(elem, new Vector2(4f, 0f));
            EngineLoop.RunSeconds(0.25f);
            Assert.NotEqual(0f, elem.trf.position.y);
            Assert.Equal(0, arriveCount);
            EngineLoop.RunSeconds(1f);

            Assert.Equal(new Vector3(4f, 0f, 0f), elem.trf.position);
            Assert.Equal(1, arriveCount);
        }

        [Theory]
        [InlineData(false, PurchaseResult.Fail_PaymentDeclined)]
        [InlineData(true, PurchaseResult.Succcess_Purchase)]
        public void Purchase_GoesByTheStoresAnswer_UnpaidUnlessATestPays(bool _isPaid, PurchaseResult _expectedResult)
        {
            EngineLoop.Reset();
            InAppSystem_Manager inApp = new GameObject("InApp").AddComponent<InAppSystem_Manager>();
            inApp.Init_Func(0);
            // The store's paid flag decides the answer: false gives Fail_PaymentDeclined, true
            // gives Succcess_Purchase. The result is read right after the call, so the callback
            // must run before OnPurchase_Func returns.
            UnityEngine.Purchasing.Store.isPaid = _isPaid;
            PurchaseResult result = PurchaseResult.None;

            InAppSystem_Manager.Instance.OnPurchase_Func(new InappData(), _result => result = _result);

            Assert.Equal(_expectedResult, result);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void RuntimeTrace_IsSwitchedOnByItsSetting(bool _isSettingOn)
        {
            string savePath = SceneRun.NewSavePath_Func();
            // Reset points the saves at a new path; a config asset with isEnabled set is
            // registered only in the switched-on case.
            SceneRun.Reset_Func(savePath);
            if (_isSettingOn)
            {
                RuntimeTraceConfig_C config = ScriptableObject.CreateInstance<RuntimeTraceConfig_C>();
                config.isEnabled = true;
                Resources.Register(RuntimeTraceCore.DefaultRuntimeTraceConfigAssetName, config);
            }

            // The config must be found in both cases, with isEnabled following the setting and the
            // root path lying under the save path.
            Assert.True(RuntimeTraceCore.TryGetConfig_Func(out RuntimeTraceConfigData configData));

            Assert.Equal(_isSettingOn, configData.isEnabled);
            Assert.StartsWith(savePath, configData.rootAbsolutePath);
        }
    }
}
