/*
 * Drives a freshly started scene through its own buttons, found by path under the main canvas, and
 * checks what each job leaves behind: saved pieces and stage unlocks, the console line for the
 * store page, which screen is active, the current stage instance and ID, or a dialogue's end key.
 * Each test clicks and then runs the engine loop for a set number of seconds, so screen animations
 * and loading can finish before it asserts.
 */
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using VirtuosoChallenge;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The jobs reached by the scene's own buttons: the title's reset and Steam page (its cheat in SlipTests), the stage
    /// select's option, close and back to title, the pause's option and the option's close, the ingame retry, the
    /// dialogue window, and the hidden stage from its tile through its clear back to the stage select.
    /// </summary>
    [Collection("Engine")]
    public class SceneButtonTests
    {
        /// <summary>
        /// Every button path in these tests is relative to the main canvas object under the scene
        /// root; Click_Func prepends this prefix.
        /// </summary>
        private const string CanvasPath = "UI_MainCanvs_Manager/";

        private static void Click_Func(Transform _root, string _path)
        {
            EventSystem.Click(_root.Find(CanvasPath + _path).gameObject);
        }

        [Fact]
        public void Title_ResetTakesPiecesAndProgressBackToTheFirstStage()
        {
            Transform root = SceneRun.Start_Func();
            // Sets up state that differs from a fresh save: five pieces and stages unlocked up to
            // ID 3. After the reset, pieces read 0 and the last unlocked stage reads 1.
            UserSystem_Manager.Instance.GetWealth.SetQuantity_Func(WealthType.Piece, 5);
            UserSystem_Manager.Instance.stage.UnlockUpToStageIdIfNeeded_Func(3);

            Click_Func(root, "UI_Title/Btn_Reset");

            Assert.Equal(0, UserSystem_Manager.Instance.GetWealth.GetQuantity_Func(WealthType.Piece));
            Assert.Equal(1, UserSystem_Manager.Instance.stage.GetLastUnlockStageID);
        }

        [Fact]
        public void Title_SteamPageButtonOpensTheStorePage()
        {
            Transform root = SceneRun.Start_Func();
            // Captures what the click prints to the console. The expected line is "[OpenURL] "
            // followed by the URL taken from the define data.
            string output = SceneRun.ConsoleOutput_Func(() => Click_Func(root, "UI_Title/Btn_SteamPage"));

            Assert.Contains("[OpenURL] " + DataBase_Manager.Instance.GetDefine.steamPageUrlStr, output);
        }

        [Fact]
        public void StageSelect_OptionButtonOpensTheOptions()
        {
            Transform root = OpenStageSelect_Func();

            Click_Func(root, "UI_StageSelect/Btn_Option");
            EngineLoop.RunSeconds(1f);

            Assert.True(UI_Option_Manager.Instance.IsActivate);
        }

        [Theory]
        [InlineData("Btn_Close")]
        [InlineData("Btn_BackToTitle")]
        public void StageSelect_CloseAndBackToTitleButtonsGoBackToTheTitle(string _btnName)
        {
            Transform root = OpenStageSelect_Func();
            UI_Title_Script title = root.Find(CanvasPath + "UI_Title").GetComponent<UI_Title_Script>();
            // Confirms the title really closed on entering the stage select, so the later true
            // check shows that the button reopened it.
            Assert.False(title.IsActivate);

            Click_Func(root, "UI_StageSelect/" + _btnName);
            EngineLoop.RunSeconds(2f);

            Assert.False(UI_StageSelect_Manager.Instance.IsActivate);
            Assert.True(title.IsActivate);
        }

        [Fact]
        public void StageSelect_TilePlaysItsHoverForwardWhenThePointerEntersAndBackWhenItLeaves()
        {
            Transform root = OpenStageSelect_Func();
            // Takes the third tile's main element under Content. Its Hover clip's speed should be
            // 1 when the pointer enters and -1 when the pointer moves onto nothing, so the clip
            // plays backwards.
            GameObject mainObj = root.Find(CanvasPath + "UI_StageSelect/Content").GetChild(2).Find("MainStageElem").gameObject;
            Animation anim = mainObj.GetComponent<Animation>();

            EventSystem.PointerMove(mainObj, Vector2.zero);
            Assert.Equal(1f, anim["Hover"].speed);
            EventSystem.PointerMove(null, Vector2.zero);
            Assert.Equal(-1f, anim["Hover"].speed);
        }

        [Fact]
        public void Pause_OptionButtonOpensTheOptionsAndTheirCloseButtonGoesBackToThePause()
        {
            Transform root = SceneRun.Start_Func();
            Click_Func(root, "UI_Title/Btn_Continue");
            EngineLoop.RunSeconds(5f);
            // The back key, pressed once the stage is running, opens the pause popup whose Option
            // button is clicked next.
            Program.PressBackKey_Func();
            EngineLoop.RunSeconds(1f);

            Click_Func(root, "UI_IngamePausePopup/Btn_Option");
            EngineLoop.RunSeconds(1f);
            Assert.True(UI_Option_Manager.Instance.IsActivate);
            Click_Func(root, "UI_Option/Btn_Close");
            EngineLoop.RunSeconds(1f);

            Assert.False(UI_Option_Manager.Instance.IsActivate);
            Assert.True(UI_IngamePausePopup_Manager.Instance.IsActivate);
        }

        [Fact]
        public void Ingame_RetryButtonStartsTheStageAnew()
        {
            Transform root = SceneRun.Start_Func();
            Click_Func(root, "UI_Title/Btn_Continue");
            EngineLoop.RunSeconds(5f);
            // Keeps the stage instance from before the retry, to compare it with the stage that is
            // current afterwards.
            StageSystem_Script stage = IngameSystem_Manager.Instance.GetCurrentStageClass;

            Click_Func(root, "UI_Ingame/Btn_Retry");
            EngineLoop.RunSeconds(5f);

            // Uses the engine object's == operator rather than Assert.Null, which checks the plain
            // reference. The old stage must count as null, while a new current stage exists with
            // stage ID 0.
            Assert.True(stage == null);
            Assert.True(IngameSystem_Manager.Instance.GetCurrentStageClass != null);
            Assert.Equal(0, IngameSystem_Manager.Instance.GetCurrentStageID);
        }

        [Fact]
        public void Dialogue_TappingTheWindowGoesThroughTheTalkToItsEnd()
        {
            Transform root = SceneRun.Start_Func();
            GameObject dialogueObj = root.Find(CanvasPath + "UI_Dialogue").gameObject;
            string doneKey = null;
            // Starts the talk at Dialogue_S4_1 with no button callback; the done callback stores
            // the data key it reports, which should be Dialogue_S4_3.
            DialogueSystem_Manager.Instance.OnDialogue_Func(Vector2.zero, "Dialogue_S4_1", null, (_groupKey, _dataKey) => doneKey = _dataKey);
            Assert.True(dialogueObj.activeSelf);

            // Taps at most ten times and stops early once the window hides, so a talk that never
            // closes fails the assertion below instead of looping forever.
            for (int i = 0; i < 10 && dialogueObj.activeSelf; i++)
            {
                EventSystem.Click(dialogueObj);
                EngineLoop.RunSeconds(1f);
            }

            Assert.False(dialogueObj.activeSelf);
            Assert.Equal("Dialogue_S4_3", doneKey);
        }

        [Fact]
        public void HiddenStage_UnlockedAndEnteredFromItsTileAndLeftAfterItsClearByTheMemoryGemButton()
        {
            Transform root = SceneRun.Start_Func();
            // One piece is what the hidden tile needs. The first click spends it (pieces drop to
            // 0) and the second click enters the hidden stage.
            UserSystem_Manager.Instance.GetWealth.SetQuantity_Func(WealthType.Piece, 1);
            Click_Func(root, "UI_Title/Btn_StageSelect");
            EngineLoop.RunSeconds(3f);
            GameObject hiddenObj = root.Find(CanvasPath + "UI_StageSelect/Content").GetChild(0).Find("HiddenStageElem").gameObject;

            EventSystem.Click(hiddenObj);
            EngineLoop.RunSeconds(1f);
            Assert.Equal(0, UserSystem_Manager.Instance.GetWealth.GetQuantity_Func(WealthType.Piece));
            EventSystem.Click(hiddenObj);
            EngineLoop.RunSeconds(5f);
            StageSystem_Script stage = IngameSystem_Manager.Instance.GetCurrentStageClass;
            Assert.True(stage.IsHidden);

            // Dragging the prop onto the character clears the hidden stage. The MemoryGem button
            // should then lead back to the stage select with no stage current.
            SceneRun.Drag_Func(stage.transform.Find("Prop").gameObject, stage.transform.Find("Character").position, 3f);
            Click_Func(root, "UI_Ingame/Btn_MemoryGem");
            EngineLoop.RunSeconds(3f);

            Assert.True(UI_StageSelect_Manager.Instance.IsActivate);
            Assert.True(IngameSystem_Manager.Instance.GetCurrentStageClass == null);
        }

        /// <summary>
        /// Shared start for the stage select tests: a new scene, Stage Select clicked on the title,
        /// and three seconds for the transition.
        /// </summary>
        private static Transform OpenStageSelect_Func()
        {
            Transform root = SceneRun.Start_Func();
            Click_Func(root, "UI_Title/Btn_StageSelect");
            EngineLoop.RunSeconds(3f);
            return root;
        }
    }
}
