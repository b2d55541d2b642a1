/*
 * Builds props and a character by hand the way a stage prefab wires them, setting inspector fields
 * through SceneBuilder.SetField_Func. They are then driven with pointer input, trigger entry,
 * collisions and stage play while the engine loop runs for set times. Each prop gets its module
 * containers, made of an action type, condition components and action components, before Init_Func
 * and Activate_Func are called. The tests check that a drag moves the prop, that a trigger key
 * gates a colour change, and that a collision-power threshold gates a counter. They also check
 * that the character takes its target prop as a clear and runs its fail container for any other
 * prop.
 */
using System.Collections.Generic;
using EventDriven;
using Evmeno;
using Evmeno.CatchInterface;
using Evmeno.InputSystem;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Props and characters built as a stage prefab holds them: module containers set in the
    /// inspector, events arriving through input, triggers and collisions.
    /// </summary>
    [Collection("Engine")]
    public class ModuleTests
    {
        [Fact]
        public void PointerDragMovesPropThroughDragModule()
        {
            SceneRun.Start_Func();
            Prop_Script prop = SceneRun.Prop_Func(new GameObject("Box"), Vector2.zero);
            prop.gameObject.layer = 12;
            var drag = prop.gameObject.AddComponent<ModuleCompo_Drag_Script>();
            SceneBuilder.SetField_Func(drag, "rigid", prop.GetRigid);
            SceneBuilder.SetField_Func(drag, "dragControlMode", ModuleCompo_Drag_Script.DragControlMode.Override);
            SceneBuilder.SetField_Func(drag, "dragCollisionClamp", false);
            // The drag container has the Dargging action type, no conditions and the drag module
            // as its action.
            SceneBuilder.SetField_Func(prop, "mouseDragComponentContainer", SceneRun.Container_Func(prop.gameObject, ActionType.Dargging, new IConditionComponent[0], drag));
            var controller = prop.gameObject.AddComponent<InputController_Script>();
            SceneBuilder.SetField_Func(controller, "catchedInputModelArr", new[] { new CatchInterface<InputController_Script.IInputModel>(prop) });
            SceneBuilder.SetField_Func(prop, "inputControllerClass", controller);
            prop.Init_Func();
            prop.Activate_Func();

            // The press is at the world origin and the move is to world x 2, both converted to
            // screen points by the main camera; after one second the prop must be within half a
            // unit of x 2.
            Vector2 pressScreenPos = Camera.main.WorldToScreenPoint(Vector3.zero);
            EventSystem.PointerDown(prop.gameObject, pressScreenPos);
            Vector2 dragScreenPos = Camera.main.WorldToScreenPoint(new Vector3(2f, 0f, 0f));
            EventSystem.PointerMove(prop.gameObject, dragScreenPos);
            EngineLoop.RunSeconds(1f);

            Assert.InRange(prop.transform.position.x, 1.5f, 2.5f);
        }

        [Theory]
        [InlineData("Water", true)]
        [InlineData("Fire", false)]
        public void TriggerKeyRunsColourChangeOnlyWhenAccepted(string _triggerKey, bool _isColoured)
        {
            SceneRun.Reset_Func();
            // The bath sits 10 units away, so the falling ball touches only the trigger object at
            // the origin and never the bath itself.
            Prop_Script bath = SceneRun.Prop_Func(new GameObject("Bath"), new Vector2(10f, 0f));
            var srdr = bath.gameObject.AddComponent<SpriteRenderer>();
            var receive = bath.gameObject.AddComponent<ActionModule_ColorChangeReceive_Script>();
            SceneBuilder.SetField_Func(receive, "targetSrdr", srdr);
            var colorChange = bath.gameObject.AddComponent<ActionModule_ColorChange_Script>();
            SceneBuilder.SetField_Func(colorChange, "propColorType", (PropColorType)PropColorType.빨강);
            SceneBuilder.SetField_Func(colorChange, "colorChangeReceiveClass", receive);
            var checkKey = bath.gameObject.AddComponent<ConditionCompo_CheckTriggerKey_Script>();
            SceneBuilder.SetField_Func(checkKey, "checkTriggerKey", "Water");
            SceneBuilder.SetField_Func(bath, "triggerEnterCompoContainer", SceneRun.Container_Func(bath.gameObject, ActionType.TriggerEnter, new IConditionComponent[] { checkKey }, colorChange));
            bath.Init_Func();
            bath.Activate_Func();

            var triggerObj = new GameObject("BathTrigger");
            triggerObj.AddComponent<BoxCollider2D>().isTrigger = true;
            var trigger = triggerObj.AddComponent<PropTrigger_Script>();
            // iModuleHost ties the trigger to the bath, so a prop entering it runs the bath's
            // trigger-enter container, and the trigger key decides whether the Water check passes.
            SceneBuilder.SetField_Func(trigger, "iModuleHost", bath);
            SceneBuilder.SetField_Func(trigger, "triggerKey", _triggerKey);
            SceneBuilder.SetField_Func(trigger, "catchedColList", new List<Collider2D>());
            Prop_Script ball = SceneRun.Prop_Func(new GameObject("Ball"), new Vector2(0f, 3f));
            SceneBuilder.SetField_Func(ball, "propKey", "Ball");
            ball.Init_Func();
            ball.Activate_Func();
            // The ball starts 3 units above the trigger and falls at 6 units per second, so it
            // reaches the trigger within the one-second run.
            ball.GetRigid.linearVelocity = new Vector2(0f, -6f);
            EngineLoop.RunSeconds(1f);

            // When the key is accepted, the receiver reports 빨강 and the sprite turns Color.red;
            // when it is refused, the colour stays None.
            Assert.Equal(_isColoured ? PropColorType.빨강 : PropColorType.None, (int)receive.GetPropColor_Func());
            Assert.Equal(_isColoured, srdr.color == Color.red);
        }

        [Theory]
        [InlineData(10f, 1)]
        [InlineData(1f, 0)]
        public void CollisionPowerThresholdGatesModules(float _speed, int _expectedCount)
        {
            EngineLoop.Reset();
            Prop_Script glass = SceneRun.Prop_Func(new GameObject("Glass"), new Vector2(0f, 0f));
            var power = glass.gameObject.AddComponent<ConditionModule_CollisionPower_Script>();
            // The count rises only when the collision power is more than 5.
            SceneBuilder.SetField_Func(power, "comparePower", new CompareDataFloat(5f, CompareType.More));
            SceneBuilder.SetField_Func(power, "additionalComparePower", new CompareDataFloat(0f, CompareType.None));
            var count = glass.gameObject.AddComponent<ModuleCompoCountScript>();
            SceneBuilder.SetField_Func(glass, "collusionEnterCompoContainer", SceneRun.Container_Func(glass.gameObject, ActionType.CollusionEnter, new IConditionComponent[] { power }, count));
            var collusion = glass.gameObject.AddComponent<PropCollusion_Script>();
            // PropCollusion_Script passes collisions on to the glass prop through this interface.
            SceneBuilder.SetField_Func(collusion, "iCatchInterface", new CatchInterface<IModuleHost>(glass));
            glass.Init_Func();
            glass.Activate_Func();

            Prop_Script ball = SceneRun.Prop_Func(new GameObject("Ball"), new Vector2(-3f, 0f));
            ball.Init_Func();
            ball.Activate_Func();
            ball.GetRigid.linearVelocity = new Vector2(_speed, 0f);
            // The ball starts 3 units left and runs 3.5 / speed seconds, enough to cover 3.5
            // units: 0.35 s at speed 10, where the power passes 5 and the count becomes 1, and 3.5
            // s at speed 1, where it stays 0.
            EngineLoop.RunSeconds(3.5f / _speed);

            Assert.Equal(_expectedCount, count.GetCurrentCount_Func());
        }

        /// <summary>
        /// On the stage the scene builder makes, the character takes its target prop as a clear,
        /// and any other prop as a fail.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void CharacterClearsOnTargetPropElseRunsFailContainer(bool _isTargetProp)
        {
            GameObject sceneRoot = SceneRun.Build_Func();
            // The loaded stage-1 prefab is edited before the scene is activated, so the stage
            // created from it carries the fail counter.
            Transform charPrefabTrf = Resources.Load<StageSystem_Script>(string.Format(SceneBuilder.StagePrefabPathFormat, 1)).transform.Find("Character");
            var failCount = charPrefabTrf.gameObject.AddComponent<ModuleCompoCountScript>();
            SceneBuilder.SetField_Func(charPrefabTrf.GetComponent<Character_Script>(), "failModuleComponent", SceneRun.Container_Func(charPrefabTrf.gameObject, ActionType.CharEnterFailProp, new IConditionComponent[0], failCount));
            sceneRoot.SetActive(true);
            EngineLoop.RunSeconds(1f);
            // Stage ID 0 is the stage loaded from index 1 of the path format.
            IngameSystem_Manager.Instance.OnStage_Func(0);
            EngineLoop.RunSeconds(1f);

            StageSystem_Script stage = IngameSystem_Manager.Instance.GetCurrentStageClass;
            Transform charTrf = stage.transform.Find("Character");
            // The target case uses the stage's own Prop; otherwise a new prop named Wrong is
            // created through the in-game manager.
            Prop_Script prop = _isTargetProp
                ? stage.transform.Find("Prop").GetComponent<Prop_Script>()
                : IngameSystem_Manager.Instance.OnCreateProp_Func(SceneRun.Prop_Func(EngineLoop.CreatePrefab("Wrong"), Vector2.zero).gameObject, new Vector3(0f, 2f, 0f));
            // Placing the prop on the character and running three frames lets the overlap
            // register.
            prop.transform.position = charTrf.position;
            EngineLoop.RunFrames(3);

            // A clear logs the stage end and counts no fail, while the wrong prop logs no end and
            // counts one fail.
            Assert.Equal(_isTargetProp, IngameSystem_Manager.Instance.GetIsCurrentStageEndLogged);
            Assert.Equal(_isTargetProp ? 0 : 1, charTrf.GetComponent<ModuleCompoCountScript>().GetCurrentCount_Func());
        }
    }
}
