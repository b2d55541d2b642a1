/*
 * Tests run game components on a simulated frame loop. Each test starts or resets the shared
 * EngineLoop and builds GameObjects. It sets private fields through SceneBuilder.SetField_Func,
 * advances time in seconds or single steps, then checks what the components show. The Engine
 * collection stops xUnit from running these tests in parallel with each other.
 */
using System.Collections.Generic;
using EventDriven;
using Evmeno.ExternalAsset.Spine_C;
using Host;
using Spine.Unity;
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Game code that runs on the third-party stand-ins: DOTween tweens on the frame loop, Spine animations
    /// completing after their duration, dialogue text typed jamo by jamo.
    /// </summary>
    [Collection("Engine")]
    public class ThirdPartyTests
    {
        [Fact]
        public void PinataGauge_RisesToTheHitStepHoldsThenDrains()
        {
            EngineLoop.Reset();
            GameObject gaugeObj = new GameObject("Gauge");
            Transform fillTrf = new GameObject("Fill").transform;
            fillTrf.SetParent(gaugeObj.transform);
            S10_PinataGauge_Script gauge = gaugeObj.AddComponent<S10_PinataGauge_Script>();
            // Both fields are set before Init_Func so that Init sees the fill transform and
            // renderer.
            SceneBuilder.SetField_Func(gauge, "fillTrf", fillTrf);
            SceneBuilder.SetField_Func(gauge, "fillSrdr", fillTrf.gameObject.AddComponent<SpriteRenderer>());
            gauge.Init_Func();

            // 0.42 of the max power is step 5 of 10, drawn as 5 of 11; rise 0.15 s, hold 0.3 s, drain 0.75 s.
            gauge.OnCollisionPower_Func(4.2f, 10f);
            // At 0.4 s the 0.15 s rise is over and the 0.3 s hold still runs, so the scale sits at
            // 5/11, about 0.4545.
            EngineLoop.RunSeconds(0.4f);
            Assert.Equal(5f / 11f, fillTrf.localScale.y, 3);

            // At 0.8 s the hold ended at 0.45 s and the drain is 0.35 s into its 0.75 s. The scale
            // is strictly between empty and the hit step.
            EngineLoop.RunSeconds(0.4f);
            Assert.InRange(fillTrf.localScale.y, 0.01f, 5f / 11f - 0.01f);

            // At 1.25 s the drain ended at 1.2 s, so the fill is back to zero.
            EngineLoop.RunSeconds(0.45f);
            Assert.Equal(0f, fillTrf.localScale.y, 3);
        }

        [Fact]
        public void CharacterSpineAnimation_CompletionReachesAniDoneUnlessLooping()
        {
            EngineLoop.Reset();
            GameObject charObj = new GameObject("Character");
            SkeletonDataAsset dataAsset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
            dataAsset.animations.Add(new SkeletonDataAsset.AnimationInfo { name = "Idle", duration = 1f });
            dataAsset.animations.Add(new SkeletonDataAsset.AnimationInfo { name = "Yes", duration = 0.5f });
            charObj.AddComponent<SkeletonAnimation>().skeletonDataAsset = dataAsset;
            Character_Script character = charObj.AddComponent<Character_Script>();
            SpineController_Ingame spineController = charObj.AddComponent<SpineController_Ingame>();
            SceneBuilder.SetField_Func(character, "spineClass", spineController);
            SceneBuilder.SetField_Func(character, "idleAniStr", "Idle");
            ModuleCompoCountScript aniDoneCount = charObj.AddComponent<ModuleCompoCountScript>();
            // The AniDone modules run only once "Yes" is done.
            ConditionCompo_CheckSpineAniDone_Script yesDone = charObj.AddComponent<ConditionCompo_CheckSpineAniDone_Script>();
            SpineAniData yesAniData = new SpineAniData();
            SceneBuilder.SetField_Func(yesAniData, "aniNameStr", "Yes");
            SceneBuilder.SetField_Func(yesDone, "checkSpineAniData", yesAniData);
            SceneBuilder.SetField_Func(yesDone, "spineControllerClass", spineController);
            SceneBuilder.SetField_Func(character, "aniDoneModuleComponetContainer", SceneRun.Container_Func(charObj, ActionType.AniDone, new IConditionComponent[] { yesDone }, aniDoneCount));
            character.Init_Func();
            character.Activate_Func(true);

            // Idle runs for 2.5 s, longer than its 1 s duration, and the count stays zero because
            // the condition only accepts "Yes".
            EngineLoop.RunSeconds(2.5f);
            Assert.Equal(0, aniDoneCount.GetCurrentCount_Func());

            character.OnPlayAni_Func("Yes");
            // 0.4 s is short of the 0.5 s "Yes" duration, so that animation has not completed.
            EngineLoop.RunSeconds(0.4f);
            // A Spine event's AniDone while "Yes" still plays.
            character.CallAni_Func("Hit");
            // The AniDone raised here is blocked by the "Yes" condition.
            Assert.Equal(0, aniDoneCount.GetCurrentCount_Func());
            EngineLoop.RunSeconds(1f);
            // The remaining 0.1 s of "Yes" has completed and produced exactly one AniDone run.
            Assert.Equal(1, aniDoneCount.GetCurrentCount_Func());
        }

        [Fact]
        public void DialogueText_IsTypedJamoByJamoUpToTheWholeHangulText()
        {
            SceneRun.Start_Func();
            VirtuosoChallenge.UI_Dialogue_Script ui = new GameObject("Dialogue").AddComponent<VirtuosoChallenge.UI_Dialogue_Script>();
            SceneBuilder.SetField_Func(ui, "nameTmp", ui.gameObject.AddComponent<TextMeshProUGUI>());
            TextMeshProUGUI descTmp = new GameObject("Desc").AddComponent<TextMeshProUGUI>();
            SceneBuilder.SetField_Func(ui, "descTmp", descTmp);
            List<string> shownList = new List<string>();

            ui.OnData_Func(new DialogueData { Key = "Test_1", groupKey = "Test", nameLczKey = "Name", descLczKey = "안녕" });
            // 120 steps bound the typing. Only changes of the text are recorded, so each shown
            // state appears once, in order.
            for (int i = 0; i < 120; i++)
            {
                if (shownList.Count == 0 || shownList[shownList.Count - 1] != descTmp.text)
                    shownList.Add(descTmp.text);
                EngineLoop.Step();
            }

            // 안 is ㅇ+ㅏ+ㄴ and 녕 is ㄴ+ㅕ+ㅇ. Six jamo give six typed states after the empty start,
            // with ㄴ shown alone before it joins ㅕ.
            Assert.Equal(new[] { "", "ㅇ", "아", "안", "안ㄴ", "안녀", "안녕" }, shownList);
        }
    }
}
