/*
 * Plays stage 9, whose row is in the diary table, through to clear in the built scene and checks
 * the diary pickup. Raycasting on the main canvas is off during the pickup. Afterwards the diary
 * popup is open with the row's body text, the key is owned, and the in-game diary button is on.
 * Stage 9 is then replayed, and stage 1, which has no row, is played. Each is chosen from the
 * stage-select tiles and cleared by dragging the prop onto the character, and neither adds a
 * second key or opens the popup again.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A stage's diary acquired when the stage is cleared.
    /// </summary>
    [Collection("Engine")]
    public class DiaryAcquireTests
    {
        [Fact]
        public void ClearingAStageWithADiaryRowOwnsItsDiaryOnceAndOpensItsPopupAfterThePickup()
        {
            Transform root = SceneRun.Start_Func();
            GraphicRaycaster raycaster = root.Find("UI_MainCanvs_Manager").GetComponent<GraphicRaycaster>();
            // Stage IDs are zero-based here, so unlocking up to 8 makes stage 9 the last unlocked
            // stage.
            UserSystem_Manager.Instance.stage.UnlockUpToStageIdIfNeeded_Func(8);
            // Continue enters the last unlocked stage, stage 9, whose row is in the diary table.
            SceneRun.PlayStageOneToClear_Func(root);
            // Right after the clear the canvas raycaster is off, so no button can be pressed
            // during the pickup; the five-second run lets the pickup finish and the popup open.
            Assert.False(raycaster.enabled);
            EngineLoop.RunSeconds(5f);

            UI_PopUp_Diary_Manager popup = root.GetComponentInChildren<UI_PopUp_Diary_Manager>();
            Assert.True(popup.IsActivate);
            Assert.Equal("Lo_Diary_Body_1", popup.transform.Find("DiaryBook/RightPage/Body").GetComponent<TextMeshProUGUI>().text);
            Assert.True(raycaster.enabled);
            // Exactly one key, the one for stage 9's row.
            Assert.Equal(new[] { "Diary_Stage_9_1" }, UserSystem_Manager.Instance.GetHaveDiaryKeyList);
            Assert.True(root.Find("UI_MainCanvs_Manager/UI_Ingame/Btn_Diary").GetComponent<UI_CommonBtn_Script>().IsActivate);
            // Closing the popup returns to the in-game UI, so the stage-select button can be
            // clicked next.
            EventSystem.Click(popup.transform.Find("Btn_Close").gameObject);

            // Stage 9 again, then stage 1, which has no row, each entered from its tile and cleared.
            foreach (int stageID in new[] { 8, 0 })
            {
                // Each fixed wait lets the previous screen change finish before the next click;
                // nothing polls for readiness.
                EngineLoop.RunSeconds(2f);
                EventSystem.Click(root.Find("UI_MainCanvs_Manager/UI_Ingame/Btn_StageSelect").gameObject);
                EngineLoop.RunSeconds(3f);
                foreach (UI_StageGroupElem_Script tile in root.Find("UI_MainCanvs_Manager/UI_StageSelect/Content").GetComponentsInChildren<UI_StageGroupElem_Script>())
                {
                    // Only the tile whose zero-based ID matches gets a click, on its main element.
                    if (tile.GetStageID == stageID) EventSystem.Click(tile.GetMainElem.gameObject);
                }
                EngineLoop.RunSeconds(5f);
                Transform stageTrf = IngameSystem_Manager.Instance.GetCurrentStageClass.transform;
                // Dragging the stage's Prop to the Character's position is what clears the stage.
                SceneRun.Drag_Func(stageTrf.Find("Prop").gameObject, stageTrf.Find("Character").position, 6f);

                Assert.Equal(stageID, IngameSystem_Manager.Instance.GetCurrentStageID);
                // Replaying stage 9 keeps a single key because its diary is already owned, and
                // stage 1 adds none.
                Assert.Single(UserSystem_Manager.Instance.GetHaveDiaryKeyList);
                // Passing true also finds inactive objects, so this asserts that no popup was
                // created at all.
                Assert.Null(root.GetComponentInChildren<UI_PopUp_Diary_Manager>(true));
            }
        }
    }
}
