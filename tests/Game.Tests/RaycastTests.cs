/*
 * Checks that clicking the title's Continue button starts no stage while the main canvas's
 * raycasting is off for the loading manager. It then checks that the same click does start a stage
 * once raycasting is switched back on.
 */
using Evmeno.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The main canvas's raycasting, switched off and on by the game's own calls.
    /// </summary>
    [Collection("Engine")]
    public class RaycastTests
    {
        [Fact]
        public void ClickUnderTheCanvas_ReachesNothingWhileRaycastingIsOff()
        {
            Transform rootTrf = SceneRun.Start_Func();
            GameObject continueBtn = rootTrf.Find("UI_MainCanvs_Manager/UI_Title/Btn_Continue").gameObject;

            // Both the off and the on call pass the same loading manager instance. The five
            // seconds run after each click give a started stage time to load before the test
            // checks for it.
            UI_MainCanvas_Manager.Instance.OffRaycast_Func(LoadingSystem_Manager.Instance);
            EventSystem.Click(continueBtn);
            EngineLoop.RunSeconds(5f);
            Assert.Null(IngameSystem_Manager.Instance.GetCurrentStageClass);

            UI_MainCanvas_Manager.Instance.OnRaycast_Func(LoadingSystem_Manager.Instance);
            EventSystem.Click(continueBtn);
            EngineLoop.RunSeconds(5f);
            Assert.NotNull(IngameSystem_Manager.Instance.GetCurrentStageClass);
        }
    }
}
