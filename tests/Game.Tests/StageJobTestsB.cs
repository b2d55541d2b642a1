using System.Collections.Generic;
using EventDriven;
using Evmeno.CatchInterface;
using Evmeno.ExternalAsset.Spine_C;
using Evmeno.InputSystem;
using Host;
using Spine.Unity;
using Unity.Services.Analytics;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The jobs of stages 12, 13 and 14, each stage built as its prefab holds it and played from the title.
    /// </summary>
    [Collection("Engine")]
    public class StageJobTestsB
    {
        /// <summary>
        /// Stage 12: the brush dipped in the palette gives the painter red; the square laid on the
        /// sculptor's table comes back a circle; the circle laid on the painter's stand is painted
        /// red; the red circle brought to the final character clears the stage. The craft and paint
        /// animations' events drive the sculptor and the painter.
        /// </summary>
        [Fact]
        public void Stage12_SculptedCirclePaintedRedClearsAtTheFinalCharacter()
        {
            StartAtStage_Func(12, BuildStage12_Func);
            Transform stageTrf = IngameSystem_Manager.Instance.GetCurrentStageClass.transform;

            SceneRun.Drag_Func(stageTrf.Find("Brush_Red").gameObject, stageTrf.Find("Painter/Palette").position, 0.5f);
            SceneRun.Drag_Func(stageTrf.Find("Prop_Square").gameObject, stageTrf.Find("Sculptor/SculptorLogic/Table").position, 1f);
            S12_Prop_Script circle = stageTrf.Find("Prop_Circle(Clone)").GetComponent<S12_Prop_Script>();
            Assert.True(circle.gameObject.activeSelf);
            Assert.Equal(PropColorType.White, (int)circle.GetPropColor_Func());

            SceneRun.Drag_Func(circle.gameObject, stageTrf.Find("Painter/Stand").position, 1f);
            Assert.True(circle.IsStage012FinalAnswerRedBall_Func());

            SceneRun.Drag_Func(circle.gameObject, stageTrf.Find("Character_Final").position, 0.5f);
            Assert.Equal(12, UserSystem_Manager.Instance.stage.GetCurrentStageID);
            Assert.Equal("FinalDeliverResult=1;PaintState=1;PaletteState=1;SculptState=1", LastStageDetailSummary_Func());
        }

        /// <summary>
        /// A Spine event's "PlaySfx" key that names no sound, handed to the UI's event reader, plays
        /// nothing and throws nothing.
        /// </summary>
        [Fact]
        public void Stage12_SpineEventWithAnUnknownSfxKeyPlaysNothing()
        {
            SceneRun.Reset_Func();
            GameObject uiObj = new GameObject("UI");
            uiObj.AddComponent<UI_CallAni_Script>();
            S12_SpineCallAniEventReceiver_Script receiver = SceneRun.Child_Func(uiObj.transform, "Spine", Vector3.zero).AddComponent<S12_SpineCallAniEventReceiver_Script>();

            receiver.OnSpineEvent_Func("PlaySfx:NoSuchSfx");
            receiver.OnSpineEvent_Func("PlaySfx:ID");
        }

        /// <summary>
        /// The painter paints only a prop that comes alone onto his stand while his palette holds a
        /// colour: an undipped palette, or the brush lying on the stand, leaves the square as it is.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Stage12_PainterLeavesATargetWithoutPaletteColourOrNotAloneOnTheStand(bool _isBrushDippedAndOnStand)
        {
            StartAtStage_Func(12, BuildStage12_Func);
            Transform stageTrf = IngameSystem_Manager.Instance.GetCurrentStageClass.transform;
            Vector3 standPos = stageTrf.Find("Painter/Stand").position;
            if (_isBrushDippedAndOnStand)
            {
                SceneRun.Drag_Func(stageTrf.Find("Brush_Red").gameObject, stageTrf.Find("Painter/Palette").position, 0.5f);
                SceneRun.Drag_Func(stageTrf.Find("Brush_Red").gameObject, standPos, 0.5f);
            }

            SceneRun.Drag_Func(stageTrf.Find("Prop_Square").gameObject, standPos, 0.5f);
            Assert.False(stageTrf.Find("Painter").GetComponent<S12_Painter_Script>().IsLogicallyTrue_Func());
            Assert.Equal("Idle", stageTrf.Find("Painter").GetComponent<SpineController_Ingame>().GetCurrentAniStr_Func());
        }

        /// <summary>
        /// Stage 13: the rabbit walks in first and waits at the end of its walk; its carrot makes it
        /// call in the cat, which walks in next; the cat's fish clears the stage.
        /// </summary>
        [Fact]
        public void Stage13_AnimalsWalkInInTurnAndTheLastOnesItemClears()
        {
            StartAtStage_Func(13, BuildStage13_Func);
            Transform stageTrf = IngameSystem_Manager.Instance.GetCurrentStageClass.transform;
            SpineController_Ingame catSpine = stageTrf.Find("Animal_Cat").GetComponent<SpineController_Ingame>();
            Assert.Equal("Idle", catSpine.GetCurrentAniStr_Func());

            SceneRun.Drag_Func(stageTrf.Find("Prop_Carrot").gameObject, stageTrf.Find("Animal_Rabbit").position, 0.5f);
            Assert.Equal("Walk_Sad", catSpine.GetCurrentAniStr_Func());
            EngineLoop.RunSeconds(3f);
            Assert.Equal("Idle", catSpine.GetCurrentAniStr_Func());

            SceneRun.Drag_Func(stageTrf.Find("Prop_Fish").gameObject, stageTrf.Find("Animal_Cat").position, 0.5f);
            Assert.Equal(13, UserSystem_Manager.Instance.stage.GetCurrentStageID);
            Assert.Equal("AnimalDeliveryState=2;AnimalResponse=2;ItemAccepted=2", LastStageDetailSummary_Func());
        }

        /// <summary>
        /// Stage 13's player takes no press until its entrance is done.
        /// </summary>
        [Fact]
        public void Stage13_PlayerTakesNoPressUntilItsEntranceIsDone()
        {
            SceneRun.Reset_Func();
            GameObject playerObj = new GameObject("Player");
            S13_Char_Player_Script player = playerObj.AddComponent<S13_Char_Player_Script>();
            ModuleCompoCountScript pressCount = playerObj.AddComponent<ModuleCompoCountScript>();
            SceneBuilder.SetField_Func(player, "mouseDownComponentContainer", SceneRun.Container_Func(playerObj, ActionType.MouseDown, new IConditionComponent[0], pressCount));
            player.Init_Func();
            player.Activate_Func(true);

            ((InputController_Script.IInputModel)player).OnMouseDown_Func();
            Assert.Equal(0, pressCount.GetCurrentCount_Func());
            player.CallEvt_S13_Func("EnterDone");
            ((InputController_Script.IInputModel)player).OnMouseDown_Func();
            Assert.Equal(1, pressCount.GetCurrentCount_Func());
        }

        /// <summary>
        /// Stage 14: the camera goes to the door mouse, which speaks; the player's input waits until
        /// the talk is read and the camera is back. Then the cheese put at the door and the bell
        /// rung make the mouse look, find its cheese and take it: the cheese is no longer the
        /// player's.
        /// </summary>
        [Fact]
        public void Stage14_IntroTalkThenBellTakesTheRightPropAtTheDoor()
        {
            Transform root = StartAtStage_Func(14, BuildStage14_Func);
            Transform stageTrf = IngameSystem_Manager.Instance.GetCurrentStageClass.transform;
            Transform doorTrf = stageTrf.Find("Door_Mouse");
            Animation doorAnim = doorTrf.GetComponent<Animation>();
            Assert.Equal(doorTrf.position.x, Camera.main.transform.position.x, 2);
            EventSystem.Click(stageTrf.Find("DoorBell").gameObject);
            Assert.False(doorAnim.isPlaying);

            ReadIntroThrough_Func(root);
            Assert.Equal(stageTrf.position.x, Camera.main.transform.position.x, 2);

            GameObject cheeseObj = stageTrf.Find("Prop_Cheese").gameObject;
            SceneRun.Drag_Func(cheeseObj, doorTrf.Find("DoorFront").position, 0.5f);
            EventSystem.Click(stageTrf.Find("DoorBell").gameObject);
            Assert.True(doorAnim.IsPlaying("14_Mouse_In"));
            EngineLoop.RunSeconds(1.5f);
            Assert.True(doorAnim.IsPlaying("14_Mouse_Yes"));
            Assert.False(cheeseObj.GetComponent<InputController_Script>().GetIsInputable);
        }

        /// <summary>
        /// The bell is answered by what lies at the door once the mouse has looked: nothing, or a
        /// prop that is not its own; a ring while it looks is refused.
        /// </summary>
        [Theory]
        [InlineData(null, "14_Mouse_No")]
        [InlineData("Prop_Stone", "14_Mouse_Nope")]
        public void Stage14_BellAnswersByWhatLiesAtTheDoor(string _propName, string _expectedClip)
        {
            Transform root = StartAtStage_Func(14, BuildStage14_Func);
            ReadIntroThrough_Func(root);
            Transform stageTrf = IngameSystem_Manager.Instance.GetCurrentStageClass.transform;
            S14_DoorChar_Script door = stageTrf.Find("Door_Mouse").GetComponent<S14_DoorChar_Script>();
            if (_propName != null)
                SceneRun.Drag_Func(stageTrf.Find(_propName).gameObject, door.transform.Find("DoorFront").position, 0.5f);

            Assert.True(door.CallBell_Func());
            Assert.False(door.CallBell_Func());
            EngineLoop.RunSeconds(1.5f);
            Assert.True(door.GetComponent<Animation>().IsPlaying(_expectedClip));
            EngineLoop.RunSeconds(1.5f);
            Assert.True(door.CallBell_Func());
        }

        #region Stage 12

        private static StageSystem_Script BuildStage12_Func(GameObject _stageObj)
        {
            S12_Stage_Script stage = _stageObj.AddComponent<S12_Stage_Script>();

            // The painter, his palette (a trigger that hands the touching prop to him under the key
            // "Palette") and his stand.
            GameObject painterObj = SceneRun.Child_Func(_stageObj.transform, "Painter", new Vector3(-4f, 0f, 0f));
            S12_Painter_Script painter = painterObj.AddComponent<S12_Painter_Script>();
            SetCharacterSpine_Func(painter, "Idle", "Paint", "Paint_Idle");
            SpineEvents_Func(painter, "Paint", "Stage012_PainterAniCallPaint_Func", "Stage012_PainterAniCallUnlock_Func");
            SceneBuilder.SetField_Func(painterObj.AddComponent<S12_PainterEvent_Script>(), "painterClass", painter);
            SceneBuilder.SetField_Func(painter, "paletteColorSrdr", SceneRun.Child_Func(painterObj.transform, "PaletteColor", Vector3.zero).AddComponent<SpriteRenderer>());
            SceneBuilder.SetField_Func(painter, "paletteLineSrdr", SceneRun.Child_Func(painterObj.transform, "PaletteLine", Vector3.zero).AddComponent<SpriteRenderer>());
            SceneBuilder.SetField_Func(painter, "propTriggerClass", Platform_Func(painterObj.transform, "Stand", new Vector3(0f, -2f, 0f)));
            GameObject paletteObj = SceneRun.Child_Func(painterObj.transform, "Palette", new Vector3(-3f, 0f, 0f));
            SceneRun.Trigger_Func(paletteObj, new Vector2(2f, 2f));
            PropTrigger_Script palette = paletteObj.AddComponent<PropTrigger_Script>();
            SceneBuilder.SetField_Func(palette, "sendType", PropTrigger_Script.SendType.SendingOther);
            SceneBuilder.SetField_Func(palette, "iModuleHost", painter);
            SceneBuilder.SetField_Func(palette, "triggerKey", "Palette");
            SceneBuilder.SetField_Func(palette, "catchedColList", new List<Collider2D>());

            S12_PainterProp_Script brush = DragProp_Func<S12_PainterProp_Script>(_stageObj.transform, "Brush_Red", new Vector3(-7f, 3f, 0f));
            SceneBuilder.SetField_Func(brush, "propColorType", (PropColorType)PropColorType.Red);
            SceneBuilder.SetField_Func(brush, "colorSrdrArr", new SpriteRenderer[0]);
            SceneBuilder.SetField_Func(brush, "colorChangeClass", brush.gameObject.AddComponent<ActionModule_ColorChange_Script>());
            SceneBuilder.SetField_Func(brush, "aniDoneContainer", SceneRun.Container_Func(brush.gameObject, ActionType.AniDone, new IConditionComponent[0]));

            // The sculptor: his table takes the square, and his clay comes out a circle.
            GameObject sculptorObj = SceneRun.Child_Func(_stageObj.transform, "Sculptor", new Vector3(4f, 0f, 0f));
            Character_Script sculptorChar = sculptorObj.AddComponent<Character_Script>();
            SetCharacterSpine_Func(sculptorChar, "Idle", "Transition", "Craft", "Craft_Idle");
            SpineEvents_Func(sculptorChar, "Craft", "CallAni_OnPropCreate_Func", "CallAni_OnCraftAniDone_Func");
            GameObject sculptorLogicObj = SceneRun.Child_Func(sculptorObj.transform, "SculptorLogic", Vector3.zero);
            S12_Prop_Script square = S12Prop_Func(_stageObj.transform, "Prop_Square", new Vector3(6f, 3f, 0f));
            S12_Prop_Script circleBase = S12Prop_Func(_stageObj.transform, "Prop_Circle", new Vector3(0f, 0f, 0f));
            circleBase.gameObject.SetActive(false);
            S12_Sculptor_Script.PropData propData = new S12_Sculptor_Script.PropData();
            SceneBuilder.SetField_Func(propData, "propClassArr", new Prop_Script[] { square });
            SceneBuilder.SetField_Func(propData, "createPropClass", circleBase);
            S12_Sculptor_Script sculptor = sculptorLogicObj.AddComponent<S12_Sculptor_Script>();
            SceneBuilder.SetField_Func(sculptor, "propTriggerClass", Platform_Func(sculptorLogicObj.transform, "Table", new Vector3(2f, 0f, 0f)));
            SceneBuilder.SetField_Func(sculptor, "propDataArr", new[] { propData });
            SceneBuilder.SetField_Func(sculptor, "spawnTrf", SceneRun.Child_Func(sculptorObj.transform, "Spawn", new Vector3(-2f, -2f, 0f)).transform);

            GameObject finalObj = SceneRun.Child_Func(_stageObj.transform, "Character_Final", new Vector3(0f, 3f, 0f));
            S12_FinalCharacter_Script finalChar = finalObj.AddComponent<S12_FinalCharacter_Script>();
            SceneBuilder.SetField_Func(finalChar, "trigger2D", SceneRun.Trigger_Func(finalObj, new Vector2(2f, 2f)));

            SetStageLists_Func(stage, new List<Prop_Script> { brush, square }, new List<Character_Script> { painter, sculptorChar, finalChar });
            return stage;
        }

        /// <summary>
        /// Keys the named events on one of the character's Spine animations, as its skeleton file
        /// holds them: the first halfway, the last at its end.
        /// </summary>
        private static void SpineEvents_Func(Character_Script _character, string _aniStr, string _halfwayEventStr, string _endEventStr)
        {
            List<SkeletonDataAsset.EventInfo> eventList = _character.GetComponent<SkeletonAnimation>().skeletonDataAsset.animations.Find(_info => _info.name == _aniStr).events;
            eventList.Add(new SkeletonDataAsset.EventInfo { name = _halfwayEventStr, time = 0.5f });
            eventList.Add(new SkeletonDataAsset.EventInfo { name = _endEventStr, time = 1f });
        }

        private static S12_Prop_Script S12Prop_Func(Transform _stageTrf, string _name, Vector3 _localPos)
        {
            S12_Prop_Script prop = DragProp_Func<S12_Prop_Script>(_stageTrf, _name, _localPos);
            SceneBuilder.SetField_Func(prop, "propResultContainer", prop.gameObject.AddComponent<PropResultContainer>());
            return prop;
        }

        #endregion

        #region Stage 13

        private static StageSystem_Script BuildStage13_Func(GameObject _stageObj)
        {
            StageSystem_Script stage = _stageObj.AddComponent<StageSystem_Script>();
            Prop_Script carrot = DragProp_Func<Prop_Script>(_stageObj.transform, "Prop_Carrot", new Vector3(-6f, 2f, 0f));
            Prop_Script fish = DragProp_Func<Prop_Script>(_stageObj.transform, "Prop_Fish", new Vector3(6f, 2f, 0f));
            S13_Char_Other_Script rabbit = Animal_Func(_stageObj.transform, "Animal_Rabbit", new Vector3(-3f, -2f, 0f), carrot);
            S13_Char_Other_Script cat = Animal_Func(_stageObj.transform, "Animal_Cat", new Vector3(3f, -2f, 0f), fish);

            // The rabbit is not the last: taking its item calls the cat in instead of clearing (the
            // inspector's call of the stage's cat, Activate_Func(false)).
            SceneBuilder.SetField_Func(rabbit, "isStageClear", false);
            ActionModule_CallEvt_Script callNext = rabbit.gameObject.AddComponent<ActionModule_CallEvt_Script>();
            UnityEngine.Events.UnityEvent callNextEvt = new UnityEngine.Events.UnityEvent();
            callNextEvt.AddListener(() => IngameSystem_Manager.Instance.GetCurrentStageClass.transform.Find(cat.name).GetComponent<S13_Char_Other_Script>().Activate_Func(false));
            SceneBuilder.SetField_Func(callNext, "evtArr", new[] { callNextEvt });
            SceneBuilder.SetField_Func(rabbit, "successModuleEnterComponent", SceneRun.Container_Func(rabbit.gameObject, ActionType.CharEnterTargetProp, new IConditionComponent[0], callNext));

            SetStageLists_Func(stage, new List<Prop_Script> { carrot, fish }, new List<Character_Script> { rabbit, cat });
            return stage;
        }

        /// <summary>
        /// An animal whose Enter message plays its walk-in clip; the clip's last keyframe tells it
        /// the entrance is done.
        /// </summary>
        private static S13_Char_Other_Script Animal_Func(Transform _stageTrf, string _name, Vector3 _localPos, Prop_Script _targetProp)
        {
            GameObject animalObj = SceneRun.Child_Func(_stageTrf, _name, _localPos);
            S13_Char_Other_Script animal = animalObj.AddComponent<S13_Char_Other_Script>();
            SetCharacterSpine_Func(animal, "Idle", "Walk_Sad", "Yes", "Nope", "Click");
            SceneBuilder.SetField_Func(animal, "trigger2D", SceneRun.Trigger_Func(animalObj, new Vector2(2f, 2f)));
            SceneBuilder.SetField_Func(animal, "targetProp", _targetProp);

            AnimationClip walkClip = new AnimationClip { name = "WalkIn", length = 3f };
            walkClip.events = new[] { new AnimationEvent { time = 3f, functionName = "CallEvt_S13_Func", stringParameter = "EnterDone" } };
            SceneBuilder.SetField_Func(animal, "dyDataContainer", SceneRun.Container_Func(animalObj, ActionType.DyDataCall, new IConditionComponent[0], SceneRun.AnimationPlay_Func(animalObj, walkClip)));
            return animal;
        }

        #endregion

        #region Stage 14

        private static StageSystem_Script BuildStage14_Func(GameObject _stageObj)
        {
            S14_Stage_Script stage = _stageObj.AddComponent<S14_Stage_Script>();
            Prop_Script cheese = DragProp_Func<Prop_Script>(_stageObj.transform, "Prop_Cheese", new Vector3(-6f, 2f, 0f));
            Prop_Script stone = DragProp_Func<Prop_Script>(_stageObj.transform, "Prop_Stone", new Vector3(-6f, -1f, 0f));

            // The door mouse: what lies before its door, and its looking and answering clips, each
            // telling it at its last frame that it is done.
            GameObject doorObj = SceneRun.Child_Func(_stageObj.transform, "Door_Mouse", new Vector3(4f, -1f, 0f));
            S14_DoorChar_Script door = doorObj.AddComponent<S14_DoorChar_Script>();
            SceneBuilder.SetField_Func(door, "targetProp", cheese);
            SceneBuilder.SetField_Func(door, "dialPivotTrf", SceneRun.Child_Func(doorObj.transform, "DialPivot", new Vector3(0f, 2f, 0f)).transform);
            ConditionCompo_OnTrigger_Script doorFront = Platform_Func(doorObj.transform, "DoorFront", new Vector3(-2f, 0f, 0f));
            S14_TakePropCallbackInDoor_Script takeProp = doorFront.gameObject.AddComponent<S14_TakePropCallbackInDoor_Script>();
            SceneBuilder.SetField_Func(takeProp, "conditionCompoOnTriggerScript", doorFront);
            SceneBuilder.SetField_Func(door, "takePropCallbackInDoorScript", takeProp);
            Animation doorAnim = doorObj.AddComponent<Animation>();
            SceneBuilder.SetField_Func(door, "doorAnimation", doorAnim);
            DoorClip_Func(doorAnim, "14_Mouse_In", "In");
            DoorClip_Func(doorAnim, "14_Mouse_No", "No");
            DoorClip_Func(doorAnim, "14_Mouse_Nope", "Nope");
            ActionModule_AnimationPlay_Script yesPlay = doorObj.AddComponent<ActionModule_AnimationPlay_Script>();
            SceneBuilder.SetField_Func(yesPlay, "anim", doorAnim);
            SceneBuilder.SetField_Func(yesPlay, "clip", DoorClip_Func(doorAnim, "14_Mouse_Yes", "Yes"));
            SceneBuilder.SetField_Func(door, "dyDataContainer", SceneRun.Container_Func(doorObj, ActionType.DyDataCall, new IConditionComponent[0], yesPlay));

            GameObject bellObj = SceneRun.Child_Func(_stageObj.transform, "DoorBell", new Vector3(6f, 1f, 0f));
            bellObj.AddComponent<BoxCollider2D>();
            S14_DoorBell_Script bell = bellObj.AddComponent<S14_DoorBell_Script>();
            SceneBuilder.SetField_Func(bell, "doorCharScript", door);
            InputController_Script bellController = bellObj.AddComponent<InputController_Script>();
            SceneBuilder.SetField_Func(bellController, "catchedInputModelArr", new[] { new CatchInterface<InputController_Script.IInputModel>(bell) });

            SetStageLists_Func(stage, new List<Prop_Script> { cheese, stone }, new List<Character_Script> { door });
            return stage;
        }

        private static AnimationClip DoorClip_Func(Animation _anim, string _clipName, string _doneKey)
        {
            AnimationClip clip = new AnimationClip { name = _clipName, length = 1f };
            clip.events = new[] { new AnimationEvent { time = 1f, functionName = "CallAni_Func", stringParameter = _doneKey } };
            _anim.AddClip(clip, _clipName);
            return clip;
        }

        /// <summary>
        /// The player taps the talk on until it closes; the camera then goes back.
        /// </summary>
        private static void ReadIntroThrough_Func(Transform _root)
        {
            GameObject dialogueObj = _root.Find("UI_MainCanvs_Manager/UI_Dialogue").gameObject;
            for (int i = 0; i < 20 && dialogueObj.activeInHierarchy; i++)
            {
                dialogueObj.GetComponent<VirtuosoChallenge.UI_Dialogue_Script>().CallBtn_Next_Func();
                EngineLoop.RunSeconds(1f);
            }
            EngineLoop.RunSeconds(2f);
        }

        #endregion

        #region Stage building and play

        /// <summary>
        /// The scene with the given stage's prefab in the stage table, started, and Continue pressed
        /// with that stage as the player's current one.
        /// </summary>
        private static Transform StartAtStage_Func(int _stageNum, System.Func<GameObject, StageSystem_Script> _buildStage)
        {
            GameObject root = SceneRun.Build_Func();
            GameObject stageObj = EngineLoop.CreatePrefab("Stage_" + _stageNum.ToString("000"));
            StageSystem_Script stage = _buildStage(stageObj);
            GameObject groundObj = SceneRun.Child_Func(stageObj.transform, "Ground", new Vector3(0f, -4f, 0f));
            BoxCollider2D groundCol = groundObj.AddComponent<BoxCollider2D>();
            groundCol.size = new Vector2(18f, 1f);
            Ground_Script ground = groundObj.AddComponent<Ground_Script>();
            SceneBuilder.SetField_Func(ground, "colArr", new Collider2D[] { groundCol });
            SceneBuilder.SetField_Func(stage, "groundClass", ground);

            root.SetActive(true);
            EngineLoop.Step();
            // The stage table's row names this prefab.
            Evmeno.Evmeno_Library.TryGetItem_Func(DataBase_Manager.Instance.GetStage.GetDataArr, _stageNum - 1, out StageData stageData);
            stageData.mainStageClass = stage;
            UserSystem_Manager.Instance.stage.UnlockUpToStageIdIfNeeded_Func(_stageNum - 1);
            UserSystem_Manager.Instance.stage.SetCurrentStageID_Func(_stageNum - 1);
            EventSystem.Click(root.transform.Find("UI_MainCanvs_Manager/UI_Title/Btn_Continue").gameObject);
            EngineLoop.RunSeconds(5f);
            return root.transform;
        }

        /// <summary>
        /// The summary of the stage detail logs flushed to the analytics service at the last stage end.
        /// </summary>
        private static object LastStageDetailSummary_Func()
        {
            return System.Linq.Enumerable.Last(AnalyticsService.Instance.RecordedEvents, _event => _event.Name == "EventLog_Stage_Detail_Trace_Flush").Parameters["DetailSummary"];
        }

        private static void SetStageLists_Func(StageSystem_Script _stage, List<Prop_Script> _propList, List<Character_Script> _characterList)
        {
            SceneBuilder.SetField_Func(_stage, "stagePropList", _propList);
            SceneBuilder.SetField_Func(_stage, "stageCharacterList", _characterList);
            SceneBuilder.SetField_Func(_stage, "stageShadowList", new List<ShadowCaster2D_Script>());
            SceneBuilder.SetField_Func(_stage, "stageShadowGroundList", new List<ShadowGround2D_Script>());
        }

        /// <summary>
        /// A prop the player drags: on the drag layer, moved by ModuleCompo_Drag, its input taken by
        /// an InputController; kinematic, as it rests where it is put.
        /// </summary>
        private static T DragProp_Func<T>(Transform _parent, string _name, Vector3 _localPos) where T : Prop_Script
        {
            GameObject propObj = SceneRun.Child_Func(_parent, _name, _localPos);
            propObj.layer = 12;
            Rigidbody2D rigid = propObj.AddComponent<Rigidbody2D>();
            rigid.bodyType = RigidbodyType2D.Kinematic;
            BoxCollider2D col = propObj.AddComponent<BoxCollider2D>();
            T prop = propObj.AddComponent<T>();
            SceneBuilder.SetField_Func(prop, "rigid", rigid);
            SceneBuilder.SetField_Func(prop, "collision2D", col);
            SceneBuilder.SetField_Func(prop, "mainSrdr", propObj.AddComponent<SpriteRenderer>());
            SceneBuilder.SetField_Func(prop, "propKey", _name);
            SceneBuilder.SetField_Func(prop, "obstacleType", ObstacleType.DragProp);

            ModuleCompo_Drag_Script drag = propObj.AddComponent<ModuleCompo_Drag_Script>();
            SceneBuilder.SetField_Func(drag, "rigid", rigid);
            SceneBuilder.SetField_Func(prop, "mouseDragComponentContainer", SceneRun.Container_Func(propObj, ActionType.Dargging, new IConditionComponent[0], drag));

            InputController_Script controller = propObj.AddComponent<InputController_Script>();
            SceneBuilder.SetField_Func(controller, "catchedInputModelArr", new[] { new CatchInterface<InputController_Script.IInputModel>(prop) });
            SceneBuilder.SetField_Func(prop, "inputControllerClass", controller);
            return prop;
        }

        private static void SetCharacterSpine_Func(Character_Script _character, string _idleAniStr, params string[] _otherAniArr)
        {
            SkeletonDataAsset dataAsset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
            dataAsset.animations.Add(new SkeletonDataAsset.AnimationInfo { name = _idleAniStr, duration = 1f });
            foreach (string aniStr in _otherAniArr)
                dataAsset.animations.Add(new SkeletonDataAsset.AnimationInfo { name = aniStr, duration = 1f });
            dataAsset.slots.Add("Brush_Color");
            _character.gameObject.AddComponent<SkeletonAnimation>().skeletonDataAsset = dataAsset;
            SceneBuilder.SetField_Func(_character, "spineClass", _character.gameObject.AddComponent<SpineController_Ingame>());
            SceneBuilder.SetField_Func(_character, "idleAniStr", _idleAniStr);
        }

        /// <summary>
        /// A trigger area counting the props standing on it.
        /// </summary>
        private static ConditionCompo_OnTrigger_Script Platform_Func(Transform _parent, string _name, Vector3 _localPos)
        {
            GameObject platformObj = SceneRun.Child_Func(_parent, _name, _localPos);
            SceneRun.Trigger_Func(platformObj, new Vector2(2f, 2f));
            return platformObj.AddComponent<ConditionCompo_OnTrigger_Script>();
        }

        #endregion
    }
}
