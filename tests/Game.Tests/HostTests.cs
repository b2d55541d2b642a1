using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The game started through the host's scene builder and played as a player would.
    /// </summary>
    [Collection("Engine")]
    public class HostTests
    {
        [Fact]
        public void ContinueDragPropOntoCharacterClearsStageAndSavesProgress()
        {
            string savePath = SceneRun.NewSavePath_Func();
            Transform root = SceneRun.Start_Func(savePath);

            SceneRun.PlayStageOneToClear_Func(root);

            Assert.True(root.Find("UI_MainCanvs_Manager/UI_Ingame/Btn_Next").GetComponent<UI_CommonBtn_Script>().IsActivate);
            SceneRun.Start_Func(savePath);
            Assert.Equal(1, UserSystem_Manager.Instance.stage.GetCurrentStageID);
        }
    }
}
