/*
 * Builds the main scene through SceneRun and exercises the framework managers. The tests cover the
 * layered start-up order, save round trips across a second start, test user data replacing the
 * save, the back-key stack with halts, wealth spending, stage states and language-change
 * subscriptions. Two private probes record calls. LayerProbe is injected as the first initializer
 * and logs each layer it gets and whether the managers were ready. BackKeyProbe logs back-key
 * activations and key callbacks. Tests that reuse a save path call Start_Func twice on it, so the
 * second run reads what the first wrote.
 */
using System.Collections.Generic;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The framework managers and the start-up chain, through the main scene's managers.
    /// </summary>
    [Collection("Engine")]
    public class ManagerTests
    {
        /// <summary>
        /// Records, for each init layer it is called on, whether every manager's Instance was set by then.
        /// </summary>
        private class LayerProbe : MonoBehaviour, GameSystem_Manager.IInitializer
        {
            /// <summary>
            /// One entry per Init_Func call in call order; the two lists stay index-aligned.
            /// </summary>
            public readonly List<int> layerList = new List<int>();
            public readonly List<bool> isAllInstanceSetList = new List<bool>();

            public void Init_Func(int _layer)
            {
                layerList.Add(_layer);
                // True only when every listed manager's Instance exists while
                // GameSystem_Manager.Instance is still null, so a true means the others were ready
                // and the game system had not yet set its own Instance.
                isAllInstanceSetList.Add(Evmeno.FrameWork.DataBase_Manager.Instance != null && SaveSystem_Manager.Instance != null
                    && UserSystem_Manager.Instance != null && LocalizeSystem_Manager.Instance != null && SoundSystem_Manager.Instance != null
                    && PoolingSystem_Manager.Instance != null && CameraSystem_Manager.Instance != null && BackKey_Manager.Instance != null
                    && InputSystem_Manager.Instance != null && GameSystem_Manager.Instance == null);
            }
        }

        private class BackKeyProbe : BackKey_Manager.IBackKey, BackKey_Manager.IHalt
        {
            public readonly List<string> callList = new List<string>();
            public string GetKey { get; set; }

            /// <summary>
            /// Activation is logged as "Activate" and a back press as the key passed in, so the
            /// lists show both kinds of call in order.
            /// </summary>
            public void ActivateByBackSystem_Func() => callList.Add("Activate");
            public void OnBackByBackSystem_Func(string _key) => callList.Add(_key);
        }

        [Fact]
        public void StartUpRunsEveryManagerThroughTheLayersInOrderThenBringsUpTheTitle()
        {
            GameObject root = SceneRun.Build_Func();
            LayerProbe probe = new GameObject("Probe").AddComponent<LayerProbe>();
            GameSystem_Manager gameSystem = root.GetComponentInChildren<GameSystem_Manager>(true);
            // The probe's entry comes first and the scene's existing initializeDataArr entries
            // follow, read by reflection; the field is replaced before root is activated so
            // start-up uses the longer list.
            List<GameSystem_Manager.InitializeData> initializeDataList = new List<GameSystem_Manager.InitializeData> { SceneBuilder.InitializeData_Func(probe) };
            foreach (GameSystem_Manager.InitializeData initializeData in (GameSystem_Manager.InitializeData[])typeof(Evmeno.FrameWork.GameSystem_Manager)
                .GetField("initializeDataArr", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(gameSystem))
                initializeDataList.Add(initializeData);
            SceneBuilder.SetField_Func(gameSystem, "initializeDataArr", initializeDataList.ToArray());

            root.SetActive(true);
            // Activating root starts the chain, and one engine step is enough for all layers and
            // the title.
            EngineLoop.Step();

            Assert.Equal(new[] { 0, 1, 2 }, probe.layerList);
            // At layer 0 not every Instance exists yet; from layer 1 every manager is set while
            // the game system's Instance is still null, and it is set only after the layers.
            Assert.Equal(new[] { false, true, true }, probe.isAllInstanceSetList);
            // Assert.Same shows that the unqualified and Evmeno-qualified manager names reach the
            // same object.
            Assert.Same(DataBase_Manager.Instance, Evmeno.FrameWork.DataBase_Manager.Instance);
            Assert.Same(CameraSystem_Manager.Instance, Evmeno.CameraSystem_Manager.Instance);
            Assert.Same(gameSystem, GameSystem_Manager.Instance);
            Assert.True(TitleSystem_Manager.Instance != null);
        }

        [Fact]
        public void ASecondRunOnTheSameSaveSeesProgressWealthDiaryAndSettings()
        {
            string savePath = SceneRun.NewSavePath_Func();
            SceneRun.Start_Func(savePath);
            // Unlocking up to zero-based ID 2 makes GetLastUnlockStageID read 3 on the next run.
            UserSystem_Manager.Instance.stage.UnlockUpToStageIdIfNeeded_Func(2);
            UserSystem_Manager.Instance.stage.SetCurrentStageID_Func(2);
            UserSystem_Manager.Instance.GetWealth.OnEarn_Func(WealthType.Piece, 5, true, true);
            UserSystem_Manager.Instance.SetDiaryHave_Func(new DiaryData { Key = "Diary_1" });
            UserSystem_Manager.Instance.GetCommon.SetLanguage_Func(SystemLanguage.Japanese, true, true);
            SoundSystem_Manager.Instance.SetBgm_Func(false);

            // A second start on the same path reloads the save; every value set above must come
            // back, including BGM off, which is read back through the common user data.
            SceneRun.Start_Func(savePath);

            Assert.Equal(2, UserSystem_Manager.Instance.stage.GetCurrentStageID);
            Assert.Equal(3, UserSystem_Manager.Instance.stage.GetLastUnlockStageID);
            Assert.Equal(5, UserSystem_Manager.Instance.GetWealth.GetQuantity_Func(WealthType.Piece));
            Assert.True(UserSystem_Manager.Instance.GetIsDiaryHave_Func("Diary_1"));
            Assert.Equal(SystemLanguage.Japanese, LocalizeSystem_Manager.Instance.GetCurrentLangType);
            Assert.False(UserSystem_Manager.Instance.GetCommon.GetBgm_Func());
        }

        [Fact]
        public void ATestSceneUserDataReplacesTheSave()
        {
            GameObject root = SceneRun.Build_Func();
            Test_UserData testUserData = root.AddComponent<Test_UserData>();
            // Test data: current stage 3, one owned diary, and two test stage entries, the second
            // with a memory gem.
            SceneBuilder.SetField_Func(testUserData, "currentStageID", 3);
            SceneBuilder.SetField_Func(testUserData, "initialHaveDiaryKey", "Diary_1");
            SceneBuilder.SetField_Func(testUserData, "testStageDataArr", new[] { new Test_UserData.TestStageData(), new Test_UserData.TestStageData { isMemoryGemHave = true } });
            // Linked into UserSystem_Manager before activation so start-up takes it in place of
            // the save.
            SceneBuilder.SetField_Func(root.GetComponentInChildren<UserSystem_Manager>(true), "testUserData", testUserData);

            root.SetActive(true);

            // The second test stage entry is ID 1 and owns its memory; Piece 2 comes from
            // start-up's handling of this data, since no quantity is set directly.
            Assert.Equal(3, UserSystem_Manager.Instance.stage.GetLastUnlockStageID);
            Assert.True(UserSystem_Manager.Instance.stage.IsMemoryHave_Func(1));
            Assert.Equal(2, UserSystem_Manager.Instance.GetWealth.GetQuantity_Func(WealthType.Piece));
            Assert.True(UserSystem_Manager.Instance.GetIsDiaryHave_Func("Diary_1"));
        }

        [Fact]
        public void BackKeyGoesToTheLastSubscriberUnlessHalted()
        {
            SceneRun.Start_Func();
            BackKeyProbe lower = new BackKeyProbe();
            BackKeyProbe upper = new BackKeyProbe { GetKey = "Upper_Activating" };
            BackKey_Manager.Instance.Subscribe_Back_Func(lower, "Lower");
            BackKey_Manager.Instance.Subscribe_Back_Func(upper, "Upper");

            // The first press goes to the last subscriber, upper, which logs Upper.
            Program.PressBackKey_Func();
            BackKey_Manager.Instance.Subscribe_Halt_Func(upper);
            // While upper halts, this press reaches neither probe.
            Program.PressBackKey_Func();
            // With upper's halt on, a null caller sees a halt but a probe keyed Other does not.
            Assert.True(BackKey_Manager.Instance.IsHalted_Func(null));
            Assert.False(BackKey_Manager.Instance.IsHalted_Func(new BackKeyProbe { GetKey = "Other" }));
            BackKey_Manager.Instance.Unsubscribe_Halt_Func(upper);
            // Removing upper makes lower the top subscriber, which is activated and logs Activate
            // before the third press logs Lower.
            BackKey_Manager.Instance.Unsubscribe_Back_Func(upper, "Upper");
            Program.PressBackKey_Func();

            Assert.Equal(new[] { "Upper" }, upper.callList);
            Assert.Equal(new[] { "Activate", "Lower" }, lower.callList);
            Assert.True(BackKey_Manager.Instance.IsSubscribedKey_Func("Lower"));
            Assert.False(BackKey_Manager.Instance.IsSubscribedKey_Func("Upper"));
        }

        /// <summary>
        /// Cost 5 of 5 succeeds, leaving 0 with one change notice of 0; cost 6 is refused, leaving
        /// 5 with no notice.
        /// </summary>
        [Theory]
        [InlineData(5, true, 0)]
        [InlineData(6, false, 5)]
        public void WealthSpendIsRefusedWhenShort(int _cost, bool _expectedResult, int _expectedQuantity)
        {
            SceneRun.Start_Func();
            UserSystem_Manager.Instance.GetWealth.SetQuantity_Func(WealthType.Piece, 5);
            List<int> changedList = new List<int>();
            // Subscribed after SetQuantity_Func, so only the spend's change is recorded.
            UserSystem_Manager.Instance.GetWealth.Subscribe_QuantityChanged_Func((_type, _quantity) => changedList.Add(_quantity));

            bool result = UserSystem_Manager.Instance.GetWealth.TryOnSpend_Func(WealthType.Piece, _cost, true, true, true);

            Assert.Equal(_expectedResult, result);
            Assert.Equal(_expectedQuantity, UserSystem_Manager.Instance.GetWealth.GetQuantity_Func(WealthType.Piece));
            Assert.Equal(_expectedResult ? new[] { _expectedQuantity } : new int[0], changedList);
        }

        [Fact]
        public void StageUnlockAndCurrentStageGiveTheStageStates()
        {
            SceneRun.Start_Func();
            UserSystem_Manager.Stage_C stage = UserSystem_Manager.Instance.stage;
            // Trace: at first the last unlock reads 1 and ID 1 is Locked; after unlocking up to 2
            // it reads 3 and ID 3 stays Locked, so it is one past the highest unlocked ID.
            Assert.Equal(1, stage.GetLastUnlockStageID);
            Assert.Equal(StageState.Locked, stage.GetStageStateById_Func(1));

            stage.UnlockUpToStageIdIfNeeded_Func(2);
            stage.SetCurrentStageID_Func(2);
            // The first unwatched unlocked stage is ID 0, and ID 2 reports
            // UnlockedButNotWatchedAnimation even though it is current, so that state takes
            // precedence over Current.
            Assert.True(stage.TryGetFirstNotWatchedUnlockStageId_Func(out int firstNotWatched));
            Assert.Equal(0, firstNotWatched);
            Assert.Equal(StageState.UnlockedButNotWatchedAnimation, stage.GetStageStateById_Func(2));
            for (int i = 0; i <= 2; i++)
                stage.SetUnlockAnimationWatched_Func(i);

            // Once IDs 0 to 2 are marked watched, none is left unwatched and ID 2 shows as
            // Current.
            Assert.False(stage.TryGetFirstNotWatchedUnlockStageId_Func(out _));
            Assert.Equal(StageState.Unlocked, stage.GetStageStateById_Func(1));
            Assert.Equal(StageState.Current, stage.GetStageStateById_Func(2));
            Assert.Equal(StageState.Locked, stage.GetStageStateById_Func(3));
            Assert.Equal(3, stage.GetLastUnlockStageID);
        }

        [Fact]
        public void LanguageChangeReachesTheSubscribersUntilTheyUnsubscribe()
        {
            SceneRun.Start_Func();
            List<SystemLanguage> localizeList = new List<SystemLanguage>();
            List<SystemLanguage> commonList = new List<SystemLanguage>();
            // Kept in a variable so the same delegate instance can be unsubscribed.
            System.Action<SystemLanguage> localizeDel = localizeList.Add;
            LocalizeSystem_Manager.Instance.Subscribe_LangTypeChanged_Func(localizeDel, false);
            // The localize subscription passes false and the common one passes true; the common
            // list is read from index 1, so with true the current language arrives first, at
            // subscription.
            UserSystem_Manager.Instance.GetCommon.Subscribe_LangTypeChanged_Func(commonList.Add, true);

            UserSystem_Manager.Instance.GetCommon.SetLanguage_Func(SystemLanguage.Korean, true, true);
            LocalizeSystem_Manager.Instance.Unsubscribe_LangTypeChanged_Func(localizeDel);
            UserSystem_Manager.Instance.GetCommon.SetLanguage_Func(SystemLanguage.French, true, true);

            // Only Korean reaches the localize list because it unsubscribed before French.
            Assert.Equal(new[] { SystemLanguage.Korean }, localizeList);
            Assert.Equal(SystemLanguage.Korean, commonList[1]);
            Assert.Equal(SystemLanguage.French, commonList[2]);
            Assert.Equal(SystemLanguage.French, LocalizeSystem_Manager.Instance.GetCurrentLangType);
        }
    }
}
