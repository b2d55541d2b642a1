/*
 * Puts stages assembled in code into the stage table and starts them through the ingame manager,
 * then checks each stage's scripted behaviour. Covered are stage 1's talks and ball drop before
 * the Next button, stage 4's input lock during its opening talk, and stage 8's drawer and what
 * blocks its closing. Also covered are stage 11's machine turning gauge positions into a ball or a
 * memory gem, and the hidden oven stage's opening order, wrong-oven reset and reward. The helpers
 * give each prop a body, collider, input controller and dynamic-data containers by setting
 * serialized fields through reflection. Stage IDs are table rows: 0, 3 and 10 for stages 1, 4 and
 * 11.
 */
using System.Collections.Generic;
using EventDriven;
using Evmeno.CatchInterface;
using Evmeno.DynamicData;
using Evmeno.InputSystem;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The jobs of stages 1, 4, 8 and 11 and of the hidden oven stage, each stage built as its prefab
    /// holds it and started through the ingame manager from the stage table.
    /// </summary>
    [Collection("Engine")]
    public class StageJobTestsA
    {
        /// <summary>
        /// Paths under the scene root to the dialogue window and to the ingame Next button. The
        /// Next button's activation is what these tests take as the clear screen.
        /// </summary>
        private const string DialoguePath = "UI_MainCanvs_Manager/UI_Dialogue";
        private const string NextBtnPath = "UI_MainCanvs_Manager/UI_Ingame/Btn_Next";

        [Fact]
        public void Stage1_CharacterWalksInTalksDropsTheBallAndTalksAgainBeforeTheClearScreen()
        {
            Transform root = SceneRun.Start_Func();
            List<string> evtList = new List<string>();
            // Table row 0 rebuilt as an S1 stage. The character and prop get a dialogue pivot and
            // recorders that add "시작" and "낙하" to evtList when those dynamic-data keys reach them.
            S1_Stage_Script s1 = PlainStageAs_Func<S1_Stage_Script>(0, out Prop_Script propPrefab, out Character_Script charPrefab);
            SceneBuilder.SetField_Func(s1, "charClass", charPrefab);
            SceneBuilder.SetField_Func(s1, "propClass", propPrefab);
            SceneBuilder.SetField_Func(charPrefab, "dialPivotTrf", SceneRun.Child_Func(charPrefab.transform, "DialPivot", Vector3.zero).transform);
            SceneBuilder.SetField_Func(charPrefab, "dyDataContainer", DyDataRecorder_Func(charPrefab.gameObject, "시작", evtList));
            SceneBuilder.SetField_Func(propPrefab, "dyDataContainer", DyDataRecorder_Func(propPrefab.gameObject, "낙하", evtList));

            // Right after the start only the character's key has arrived. A drag of the prop onto
            // the character leaves the prop where it was, so the prop does not take input yet.
            S1_Stage_Script stage = StartStage_Func<S1_Stage_Script>(0, s1, false);
            GameObject propObj = stage.transform.Find("Prop").gameObject;
            Vector3 charPos = stage.transform.Find("Character").position;
            Assert.Equal(new[] { "시작" }, evtList);
            Vector3 propPos = propObj.transform.position;
            SceneRun.Drag_Func(propObj, charPos, 1f);
            Assert.Equal(propPos, propObj.transform.position);

            // Sending step "시작도착" opens the dialogue; the prop's key arrives only once that talk
            // is finished.
            stage.OnStep_Func("시작도착");
            EngineLoop.RunSeconds(1f);
            Assert.True(root.Find(DialoguePath).gameObject.activeSelf);
            Assert.Equal(new[] { "시작" }, evtList);
            FinishDialogue_Func(root);
            Assert.Equal(new[] { "시작", "낙하" }, evtList);

            // The second drag onto the character opens another talk. The Next button stays off
            // until that talk ends and 1.5 s more have passed, and the camera is then expected at
            // the character's x, to two decimal places.
            SceneRun.Drag_Func(propObj, charPos, 1f);
            Assert.True(root.Find(DialoguePath).gameObject.activeSelf);
            Assert.False(root.Find(NextBtnPath).GetComponent<UI_CommonBtn_Script>().IsActivate);
            FinishDialogue_Func(root);
            EngineLoop.RunSeconds(1.5f);

            Assert.True(root.Find(NextBtnPath).GetComponent<UI_CommonBtn_Script>().IsActivate);
            Assert.Equal(charPos.x, Camera.main.transform.position.x, 2);
        }

        [Fact]
        public void Stage4_FirstCharacterSpeaksWhileInputIsBlocked()
        {
            Transform root = SceneRun.Start_Func();
            // Row 3 as an S4 stage. The character list is a null entry followed by the character
            // that has a dialogue pivot.
            S4_Stage_Script s4 = PlainStageAs_Func<S4_Stage_Script>(3, out _, out Character_Script charPrefab);
            SceneBuilder.SetField_Func(charPrefab, "dialPivotTrf", SceneRun.Child_Func(charPrefab.transform, "DialPivot", Vector3.zero).transform);
            SceneBuilder.SetField_Func(s4, "stageCharacterList", new List<Character_Script> { null, charPrefab });

            S4_Stage_Script stage = StartStage_Func<S4_Stage_Script>(3, s4, false);
            GameObject propObj = stage.transform.Find("Prop").gameObject;
            Vector3 propPos = propObj.transform.position;
            EngineLoop.RunSeconds(1f);
            // A second after the start the dialogue is up and a drag leaves the prop in place;
            // after the talk is finished the same drag moves it.
            Assert.True(root.Find(DialoguePath).gameObject.activeSelf);
            SceneRun.Drag_Func(propObj, Vector3.zero, 1f);
            Assert.Equal(propPos, propObj.transform.position);

            FinishDialogue_Func(root);
            SceneRun.Drag_Func(propObj, Vector3.zero, 1f);
            Assert.NotEqual(propPos, propObj.transform.position);
        }

        [Fact]
        public void Stage8_DrawerTogglesOnClickAndWillNotCloseOnABall()
        {
            SceneRun.Start_Func();
            // The drawer is built on its own, outside any stage, at (2,0). The ball starts at y
            // 10, away from the drawer's occupancy trigger, and is initialised and activated by
            // hand.
            Stage008DrawerController drawer = BuildDrawer_Func(out GameObject inputObj, out GameObject openObj, out Animation blockedAnim);
            Prop_Script ball = Prop_Func(null, "RedBall", new Vector3(0f, 10f, 0f), "RedBall");
            ball.Init_Func();
            ball.Activate_Func();

            // The first click opens the drawer. With the ball moved into the drawer and two frames
            // run so the trigger can pick it up, a second click leaves the drawer open, counts one
            // blocked close and plays the shake animation.
            EventSystem.Click(inputObj);
            Assert.True(drawer.IsOpen && openObj.activeSelf);
            ball.transform.position = drawer.transform.position;
            EngineLoop.RunFrames(2);
            EventSystem.Click(inputObj);
            Assert.True(drawer.IsOpen);
            Assert.Equal(1, drawer.BlockedClosePlayCount);
            Assert.True(blockedAnim.isPlaying);

            // Once the ball is moved away and two more frames run, the click closes the drawer and
            // hides its open object.
            ball.transform.position = new Vector3(0f, 10f, 0f);
            EngineLoop.RunFrames(2);
            EventSystem.Click(inputObj);
            Assert.False(drawer.IsOpen || openObj.activeSelf);
        }

        /// <summary>
        /// Cases: a prop named Prop_Tissue and a plain body named 물티슈 block the close, while an
        /// object named Cup blocks it neither as a prop nor as a plain body. So blocking follows
        /// the object's name rather than whether it carries Prop_Script.
        /// </summary>
        [Theory]
        [InlineData("Prop_Tissue", true, true)]
        [InlineData("Cup", true, false)]
        [InlineData("물티슈", false, true)]
        [InlineData("Cup", false, false)]
        public void Stage8_OnlyItemsNamedByTheKeywordsBlockTheClose(string _name, bool _isProp, bool _isBlocked)
        {
            SceneRun.Start_Func();
            Stage008DrawerController drawer = BuildDrawer_Func(out GameObject inputObj, out _, out _);
            EventSystem.Click(inputObj);
            GameObject itemObj = new GameObject(_name);
            itemObj.transform.position = drawer.transform.position;
            itemObj.AddComponent<Rigidbody2D>().gravityScale = 0f;
            itemObj.AddComponent<BoxCollider2D>();
            if (_isProp)
            {
                Prop_Script prop = itemObj.AddComponent<Prop_Script>();
                SceneBuilder.SetField_Func(prop, "rigid", itemObj.GetComponent<Rigidbody2D>());
                SceneBuilder.SetField_Func(prop, "collision2D", itemObj.GetComponent<BoxCollider2D>());
            }
            EngineLoop.RunFrames(2);

            Assert.Equal(_isBlocked, drawer.IsCloseBlocked);
            // Deactivating the item clears the block at once, without running any frames.
            itemObj.SetActive(false);
            Assert.False(drawer.IsCloseBlocked);
        }

        [Fact]
        public void Stage11_MachineReadsItsThreeGaugesIntoTheBallItMakes()
        {
            SceneRun.Start_Func();
            // Five pattern sprites, named Pattern0 to Pattern4.
            Sprite[] patternArr = Sprites_Func("Pattern");
            StageSystem_Script s11 = PlainStageAs_Func<StageSystem_Script>(10, out _, out _);
            // Gauge handles at x -1.5, 0.5 and 1.2, read against the default ranges. The expected
            // result is a clone of Ball_1, colour 초록 and pattern sprite 4, spawned at the
            // machine's SpawnPoint.
            S11_MachineResult_Script machine = BuildMachine_Func(s11, BallPrefabs_Func(patternArr, "Ball"), new[] { -1.5f, 0.5f, 1.2f });
            PropColorType[] colorArr = { PropColorType.None, PropColorType.빨강, PropColorType.노랑, PropColorType.초록, PropColorType.보라 };
            SceneBuilder.SetField_Func(machine, "colorTypeArr", colorArr);

            StageSystem_Script stage = StartStage_Func<StageSystem_Script>(10, s11, false);
            EventSystem.Click(stage.transform.Find("Machine").gameObject);

            S11_BallProp_Script ball = stage.GetComponentInChildren<S11_BallProp_Script>();
            Assert.Equal("Ball_1(Clone)", ball.name);
            Assert.Equal(stage.transform.Find("Machine/SpawnPoint").position, ball.transform.position);
            Assert.Equal(PropColorType.초록, (int)ball.GetComponent<ActionModule_ColorChangeReceive_Script>().GetPropColor_Func());
            Assert.Same(patternArr[4], ball.transform.Find("Pattern").GetComponent<SpriteRenderer>().sprite);
            // The spawned ball is also registered with the stage under its prop key "Ball", with a
            // count of one.
            Assert.True(stage.TryGetPropNum_Func("Ball", out int ballNum) && ballNum == 1);
        }

        [Fact]
        public void Stage11_MemoryCombinationMakesOneGemThenPlainBalls()
        {
            SceneRun.Start_Func();
            StageSystem_Script s11 = PlainStageAs_Func<StageSystem_Script>(10, out _, out _);
            // Ball prefab 2 is renamed Ball_Memory. Gauges at -0.5, -1.5 and -3, with black in
            // colour slot 1, are the combination that should produce the memory gem.
            Prop_Script[] ballArr = BallPrefabs_Func(Sprites_Func("Pattern"), "Ball");
            ballArr[2].gameObject.name = "Ball_Memory";
            S11_MachineResult_Script machine = BuildMachine_Func(s11, ballArr, new[] { -0.5f, -1.5f, -3f });
            SceneBuilder.SetField_Func(machine, "colorTypeArr", new PropColorType[] { 0, PropColorType.black, 0, 0, 0 });
            // Gem prefab with the standard prop parts under key MemoryGem; the machine gets it
            // along with pattern range ID 0.
            GameObject gemObj = EngineLoop.CreatePrefab("MemoryGem");
            MemoryGem_Script gemPrefab = PropParts_Func(gemObj.AddComponent<MemoryGem_Script>(), "MemoryGem");
            SceneBuilder.SetField_Func(machine, "memoryGemTemplate", gemPrefab);
            SceneBuilder.SetField_Func(machine, "memoryGemPatternRangeId", 0);

            StageSystem_Script stage = StartStage_Func<StageSystem_Script>(10, s11, false);
            GameObject machineObj = stage.transform.Find("Machine").gameObject;
            // The first press gives a gem and no ball. The second press gives no further gem, only
            // a clone of Ball_Memory, the prefab at index 2.
            EventSystem.Click(machineObj);
            Assert.NotNull(stage.GetComponentInChildren<MemoryGem_Script>());
            Assert.Null(stage.GetComponentInChildren<S11_BallProp_Script>());

            EventSystem.Click(machineObj);
            Assert.Single(stage.GetComponentsInChildren<MemoryGem_Script>());
            Assert.Equal("Ball_Memory(Clone)", stage.GetComponentInChildren<S11_BallProp_Script>().name);
        }

        [Fact]
        public void HiddenOven_OpeningTheOvensInOrderFreesTheBreadAndTheRedBall()
        {
            SceneRun.Start_Func();
            // The oven stage goes in as row 0's hidden prefab. At the start the TopLeft oven's
            // collider is off and the Center oven's is on, the bread can be pressed and the red
            // ball cannot.
            H1_OvenStage_Script stage = StartStage_Func<H1_OvenStage_Script>(0, BuildOvenStage_Func(new List<string>()), true);
            H1_OvenInsideProp_Script bread = stage.GetComponentInChildren<H1_OvenInsideProp_Script>();
            H1_OvenRewardProp_Script reward = stage.GetComponentInChildren<H1_OvenRewardProp_Script>();
            Assert.False(OvenCollider_Func(stage, OvenScreenPosition.TopLeft).enabled);
            Assert.True(OvenCollider_Func(stage, OvenScreenPosition.Center).enabled);
            Assert.True(bread.IsInputable);
            Assert.False(reward.IsInputable);

            // Pressing the bread turns its body dynamic and moves it to layer 12.
            EventSystem.Click(bread.gameObject);
            Assert.Equal(RigidbodyType2D.Dynamic, bread.GetComponent<Rigidbody2D>().bodyType);
            Assert.Equal(12, bread.gameObject.layer);

            // Seven correct openings in this order, each reported correct before its data is sent.
            // The reward stays locked until the eighth, TopRight; after it the reward can be
            // pressed and CanPress goes false.
            OvenScreenPosition[] orderArr = { OvenScreenPosition.Center, OvenScreenPosition.MiddleRight, OvenScreenPosition.BottomLeft, OvenScreenPosition.TopCenter, OvenScreenPosition.BottomRight, OvenScreenPosition.MiddleLeft, OvenScreenPosition.BottomCenter };
            foreach (OvenScreenPosition position in orderArr)
            {
                Assert.True(stage.GetBool_Func("IsCorrectOven." + position));
                stage.OnSendDyData_Func(DynamicData.Get("H1_Oven.CorrectOpen." + position));
            }
            Assert.False(reward.IsInputable);
            stage.OnSendDyData_Func(DynamicData.Get("H1_Oven.CorrectOpen.TopRight"));
            Assert.True(reward.IsInputable);
            Assert.False(stage.GetBool_Func("CanPress"));

            EventSystem.Click(reward.gameObject);
            Assert.Equal(RigidbodyType2D.Dynamic, reward.GetComponent<Rigidbody2D>().bodyType);
        }

        [Fact]
        public void HiddenOven_AWrongOvenClosesTheOpenedOnesAfterTheDataDelayAndRestartsTheOrder()
        {
            SceneRun.Start_Func();
            List<string> closeList = new List<string>();
            H1_OvenStage_Script stage = StartStage_Func<H1_OvenStage_Script>(0, BuildOvenStage_Func(closeList), true);
            // After one correct opening, TopRight is not flagged wrong and its WrongOpen data
            // leaves pressing allowed. BottomRight's WrongOpen then stops pressing and disables
            // that oven's collider.
            stage.OnSendDyData_Func(DynamicData.Get("H1_Oven.CorrectOpen.Center"));
            Assert.False(stage.GetBool_Func("IsWrongOven.TopRight"));
            stage.OnSendDyData_Func(DynamicData.Get("H1_Oven.WrongOpen.TopRight"));
            Assert.True(stage.GetBool_Func("CanPress"));

            stage.OnSendDyData_Func(DynamicData.Get("H1_Oven.WrongOpen.BottomRight"));
            Assert.False(stage.GetBool_Func("CanPress"));
            Assert.False(OvenCollider_Func(stage, OvenScreenPosition.BottomRight).enabled);
            // After WrongOpenDone no close is sent within 0.3 s, but all of them are by 0.6 s,
            // following the reset delay in the stage data. Closes reach BottomRight, Center and
            // TopLeft; the list is sorted because their order is not checked. The order restarts
            // at TopLeft and every oven collider is enabled again.
            stage.OnSendDyData_Func(DynamicData.Get("H1_Oven.WrongOpenDone.BottomRight"));
            EngineLoop.RunSeconds(0.3f);
            Assert.Empty(closeList);
            EngineLoop.RunSeconds(0.3f);

            closeList.Sort();
            Assert.Equal(new[] { "H1_Oven.Close.BottomRight", "H1_Oven.Close.Center", "H1_Oven.Close.TopLeft" }, closeList);
            Assert.True(stage.GetBool_Func("IsCorrectOven.TopLeft"));
            foreach (Collider2D ovenCollider in stage.transform.Find("Ovens").GetComponentsInChildren<Collider2D>())
                Assert.True(ovenCollider.enabled);
        }

        [Fact]
        public void HiddenOven_WithNoResetDelayInTheDataEachWrongOvenStillResets()
        {
            SceneRun.Start_Func();
            // With the data's reset delay set to 0, a single engine step after WrongOpenDone is
            // enough for BottomRight's collider to be back on. The loop checks that this holds on
            // a second round as well.
            SceneBuilder.SetField_Func(DataBase_Manager.Instance.GetStage.GetH1OvenHiddenStageData, "wrongOpenResetDelaySec", 0f);
            H1_OvenStage_Script stage = StartStage_Func<H1_OvenStage_Script>(0, BuildOvenStage_Func(new List<string>()), true);

            for (int i = 0; i < 2; i++)
            {
                stage.OnSendDyData_Func(DynamicData.Get("H1_Oven.CorrectOpen.Center"));
                stage.OnSendDyData_Func(DynamicData.Get("H1_Oven.WrongOpen.BottomRight"));
                stage.OnSendDyData_Func(DynamicData.Get("H1_Oven.WrongOpenDone.BottomRight"));
                EngineLoop.Step();
                Assert.True(OvenCollider_Func(stage, OvenScreenPosition.BottomRight).enabled);
            }
        }

        #region Stage building

        /// <summary>
        /// The stage table's plain prefab for the stage, remade with the stage's own script over its
        /// ground, prop and character.
        /// </summary>
        private static T PlainStageAs_Func<T>(int _stageID, out Prop_Script _prop, out Character_Script _character) where T : StageSystem_Script
        {
            // Takes the prefab the table holds for the row, creates a new prefab of the same name
            // carrying T, and moves every child across. The loop always takes child 0 because each
            // move shrinks the plain prefab's child list, leaving it empty.
            Transform plainTrf = DataBase_Manager.Instance.GetStage.GetDataArr[_stageID].mainStageClass.transform;
            GameObject stageObj = EngineLoop.CreatePrefab(plainTrf.name);
            T stage = stageObj.AddComponent<T>();
            while (plainTrf.childCount > 0) plainTrf.GetChild(0).SetParent(stageObj.transform, false);
            _prop = stageObj.transform.Find("Prop").GetComponent<Prop_Script>();
            _character = stageObj.transform.Find("Character").GetComponent<Character_Script>();
            // Ground, prop list and character list point at the moved Ground, Prop and Character
            // children, which Find expects the plain prefab to have.
            SceneBuilder.SetField_Func(stage, "groundClass", stageObj.transform.Find("Ground").GetComponent<Ground_Script>());
            SceneBuilder.SetField_Func(stage, "stagePropList", new List<Prop_Script> { _prop });
            SceneBuilder.SetField_Func(stage, "stageCharacterList", new List<Character_Script> { _character });
            return stage;
        }

        /// <summary>
        /// Puts the prefab into the stage table's row and starts it as the loading screens do.
        /// </summary>
        private static T StartStage_Func<T>(int _stageID, StageSystem_Script _prefab, bool _isHidden) where T : StageSystem_Script
        {
            // Writes the prefab into the row's hidden or main slot, prepares and starts the stage
            // at the origin, and steps one frame. It returns the stage the manager reports as
            // current, cast to T.
            StageData stageData = DataBase_Manager.Instance.GetStage.GetDataArr[_stageID];
            if (_isHidden) stageData.hiddonStageClass = _prefab;
            else stageData.mainStageClass = _prefab;
            IngameSystem_Manager.Instance.PrepareStage_Func(_stageID, Vector2.zero, _isHidden);
            IngameSystem_Manager.Instance.StartPreparedStage_Func();
            EngineLoop.Step();
            return (T)IngameSystem_Manager.Instance.GetCurrentStageClass;
        }

        /// <summary>
        /// A prop made as a child of the parent, or at the root when the parent is null as for the
        /// stage 8 ball, given the standard prop parts.
        /// </summary>
        private static Prop_Script Prop_Func(Transform _parent, string _name, Vector3 _localPos, string _propKey)
        {
            GameObject propObj = SceneRun.Child_Func(_parent, _name, _localPos);
            return PropParts_Func(propObj.AddComponent<Prop_Script>(), _propKey);
        }

        /// <summary>
        /// Body, collider and an input controller taking the prop's input.
        /// </summary>
        private static T PropParts_Func<T>(T _prop, string _propKey) where T : Prop_Script
        {
            // Gravity is off so props stay where they are placed. The input controller's catch
            // list holds the prop itself, which is how the prop receives its input.
            Rigidbody2D rigid = _prop.gameObject.AddComponent<Rigidbody2D>();
            rigid.gravityScale = 0f;
            SceneBuilder.SetField_Func(_prop, "rigid", rigid);
            SceneBuilder.SetField_Func(_prop, "collision2D", _prop.gameObject.AddComponent<BoxCollider2D>());
            SceneBuilder.SetField_Func(_prop, "propKey", _propKey);
            InputController_Script controller = _prop.gameObject.AddComponent<InputController_Script>();
            SceneBuilder.SetField_Func(controller, "catchedInputModelArr", new[] { new CatchInterface<InputController_Script.IInputModel>(_prop) });
            SceneBuilder.SetField_Func(_prop, "inputControllerClass", controller);
            return _prop;
        }

        /// <summary>
        /// A dynamic-data container that notes the key when the host receives it.
        /// </summary>
        private static ModuleComponentContainer DyDataRecorder_Func(GameObject _obj, string _key, List<string> _noteList)
        {
            // The condition compares the received dynamic-data key with _key, and the action
            // invokes one UnityEvent that appends _key to the list. The container is of type
            // DyDataCall, matching the dyDataContainer fields it is assigned to.
            ConditionModule_CheckDyData_Script checkKey = _obj.AddComponent<ConditionModule_CheckDyData_Script>();
            SceneBuilder.SetField_Func(checkKey, "key", _key);
            ActionModule_CallEvt_Script callEvt = _obj.AddComponent<ActionModule_CallEvt_Script>();
            UnityEngine.Events.UnityEvent evt = new UnityEngine.Events.UnityEvent();
            evt.AddListener(() => _noteList.Add(_key));
            SceneBuilder.SetField_Func(callEvt, "evtArr", new[] { evt });
            return SceneRun.Container_Func(_obj, ActionType.DyDataCall, new IConditionComponent[] { checkKey }, callEvt);
        }

        private static Sprite[] Sprites_Func(string _name)
        {
            // Five sprites, named with suffixes 0 to 4.
            Sprite[] spriteArr = new Sprite[5];
            for (int i = 0; i < spriteArr.Length; i++) spriteArr[i] = new Sprite { name = _name + i };
            return spriteArr;
        }

        /// <summary>
        /// Five ball prefabs: colour taken through the result container, the pattern sprite picked by
        /// the "Pattern" data the machine sends.
        /// </summary>
        private static Prop_Script[] BallPrefabs_Func(Sprite[] _patternArr, string _propKey)
        {
            Prop_Script[] ballArr = new Prop_Script[5];
            Dictionary<string, Sprite> patternDic = new Dictionary<string, Sprite>();
            // Pattern sprites keyed by their index as text, "0" to "4"; the sprite-change module
            // looks them up by the "Pattern" data value.
            for (int i = 0; i < _patternArr.Length; i++) patternDic[i.ToString()] = _patternArr[i];
            for (int i = 0; i < ballArr.Length; i++)
            {
                // Ball i is prefab Ball_i, so its spawned clone is named Ball_i(Clone). Its colour
                // receiver paints the ball's own sprite renderer and is reached through the result
                // container.
                GameObject ballObj = EngineLoop.CreatePrefab("Ball_" + i);
                S11_BallProp_Script ball = PropParts_Func(ballObj.AddComponent<S11_BallProp_Script>(), _propKey);
                ActionModule_ColorChangeReceive_Script receive = ballObj.AddComponent<ActionModule_ColorChangeReceive_Script>();
                SceneBuilder.SetField_Func(receive, "targetSrdr", ballObj.AddComponent<SpriteRenderer>());
                PropResultContainer result = ballObj.AddComponent<PropResultContainer>();
                SceneBuilder.SetField_Func(result, "colorChangeReceiveClass", receive);
                SceneBuilder.SetField_Func(ball, "propResultContainer", result);

                // The pattern renderer sits on a child named Pattern, the one the tests read. The
                // container holding the sprite change has no conditions.
                SpriteRenderer patternSrdr = SceneRun.Child_Func(ballObj.transform, "Pattern", Vector3.zero).AddComponent<SpriteRenderer>();
                ActionModule_SpriteChange_Script spriteChange = ballObj.AddComponent<ActionModule_SpriteChange_Script>();
                SceneBuilder.SetField_Func(spriteChange, "targetSpriteRenderer", patternSrdr);
                SceneBuilder.SetField_Func(spriteChange, "dyDataKey", "Pattern");
                SceneBuilder.SetField_Func(spriteChange, "changeSpriteDic", patternDic);
                SceneBuilder.SetField_Func(ball, "dyDataContainer", SceneRun.Container_Func(ballObj, ActionType.DyDataCall, new IConditionComponent[0], spriteChange));
                ballArr[i] = ball;
            }
            return ballArr;
        }

        /// <summary>
        /// The machine prop in the stage: a press runs the result module, which reads the three gauge
        /// handles' x against the default range bounds.
        /// </summary>
        private static S11_MachineResult_Script BuildMachine_Func(StageSystem_Script _stage, Prop_Script[] _ballArr, float[] _gaugeXArr)
        {
            // Machine prop at the stage's origin under the key Machine.
            Prop_Script machineProp = Prop_Func(_stage.transform, "Machine", new Vector3(0f, 0f, 0f), "Machine");
            S11_MachineResult_Script machine = machineProp.gameObject.AddComponent<S11_MachineResult_Script>();
            string[] gaugeFieldArr = { "firstGaugeRange", "secondGaugeRange", "thirdGaugeRange" };
            for (int i = 0; i < gaugeFieldArr.Length; i++)
            {
                // Handle i sits at x = _gaugeXArr[i] under the machine. Each GaugeRange gets only
                // its target transform, so its bounds keep their defaults.
                Transform handleTrf = SceneRun.Child_Func(machineProp.transform, "Gauge" + i, new Vector3(_gaugeXArr[i], 0f, 0f)).transform;
                S11_MachineResult_Script.GaugeRange gaugeRange = new S11_MachineResult_Script.GaugeRange();
                SceneBuilder.SetField_Func(gaugeRange, "targetTrf", handleTrf);
                SceneBuilder.SetField_Func(machine, gaugeFieldArr[i], gaugeRange);
            }
            SceneBuilder.SetField_Func(machine, "spawnPointTrf", SceneRun.Child_Func(machineProp.transform, "SpawnPoint", new Vector3(1f, 2f, 0f)).transform);
            SceneBuilder.SetField_Func(machine, "elemAniArr", new Animation[0]);
            // The ball prefabs' objects form the machine's object list, index for index.
            GameObject[] shapeArr = new GameObject[_ballArr.Length];
            for (int i = 0; i < _ballArr.Length; i++) shapeArr[i] = _ballArr[i].gameObject;
            SceneBuilder.SetField_Func(machine, "gameObjectArr", shapeArr);
            // The machine module runs from the prop's MouseDown container, so a click on the
            // machine produces the result. The stage's prop list is then replaced with the machine
            // alone.
            SceneBuilder.SetField_Func(machineProp, "mouseDownComponentContainer", SceneRun.Container_Func(machineProp.gameObject, ActionType.MouseDown, new IConditionComponent[0], machine));
            SceneBuilder.SetField_Func(_stage, "stagePropList", new List<Prop_Script> { machineProp });
            return machine;
        }

        /// <summary>
        /// The hidden oven stage: nine oven props under "Ovens" whose close orders are noted, a bread
        /// inside the first oven of the order and the red ball in the last.
        /// </summary>
        private static H1_OvenStage_Script BuildOvenStage_Func(List<string> _closeList)
        {
            // Row 0's plain stage remade as the oven stage and flagged hidden.
            H1_OvenStage_Script stage = PlainStageAs_Func<H1_OvenStage_Script>(0, out _, out _);
            SceneBuilder.SetField_Func(stage, "isHiddenStage", true);
            GameObject ovensObj = SceneRun.Child_Func(stage.transform, "Ovens", Vector3.zero);
            List<Prop_Script> propList = new List<Prop_Script>();
            List<OvenSlot> slotList = new List<OvenSlot>();
            // Every OvenScreenPosition value except the first gets an oven named Oven_<position>,
            // spaced 3 units apart along x. Each oven adds H1_Oven.Close.<position> to _closeList
            // when that data reaches it.
            OvenScreenPosition[] positionArr = (OvenScreenPosition[])System.Enum.GetValues(typeof(OvenScreenPosition));
            for (int i = 1; i < positionArr.Length; i++)
            {
                Prop_Script oven = Prop_Func(ovensObj.transform, "Oven_" + positionArr[i], new Vector3(i * 3f, 0f, 0f), "Oven");
                SceneBuilder.SetField_Func(oven, "dyDataContainer", DyDataRecorder_Func(oven.gameObject, "H1_Oven.Close." + positionArr[i], _closeList));
                OvenSlot slot = new OvenSlot();
                SceneBuilder.SetField_Func(slot, "position", positionArr[i]);
                SceneBuilder.SetField_Func(slot, "ovenProp", oven);
                slotList.Add(slot);
                propList.Add(oven);
            }

            // The bread is tied to the TopLeft oven position and the red ball is the reward. Each
            // takes presses through a MouseDown container that runs its own script.
            Prop_Script breadProp = Prop_Func(stage.transform, "Bread", new Vector3(3f, 0f, 0f), "Bread");
            H1_OvenInsideProp_Script bread = breadProp.gameObject.AddComponent<H1_OvenInsideProp_Script>();
            SceneBuilder.SetField_Func(bread, "ovenPosition", OvenScreenPosition.TopLeft);
            SceneBuilder.SetField_Func(breadProp, "mouseDownComponentContainer", SceneRun.Container_Func(breadProp.gameObject, ActionType.MouseDown, new IConditionComponent[0], bread));
            Prop_Script redBallProp = Prop_Func(stage.transform, "RedBall", new Vector3(9f, 0f, 0f), "RedBall");
            H1_OvenRewardProp_Script reward = redBallProp.gameObject.AddComponent<H1_OvenRewardProp_Script>();
            SceneBuilder.SetField_Func(redBallProp, "mouseDownComponentContainer", SceneRun.Container_Func(redBallProp.gameObject, ActionType.MouseDown, new IConditionComponent[0], reward));
            propList.Add(breadProp);
            propList.Add(redBallProp);

            // Ovens, bread and reward are handed to the stage, whose prop list holds every oven
            // plus the bread and the red ball.
            SceneBuilder.SetField_Func(stage, "ovenSlotArr", slotList.ToArray());
            SceneBuilder.SetField_Func(stage, "insidePropArr", new[] { bread });
            SceneBuilder.SetField_Func(stage, "redBallRewardProp", reward);
            SceneBuilder.SetField_Func(stage, "stagePropList", propList);
            return stage;
        }

        private static Collider2D OvenCollider_Func(StageSystem_Script _stage, OvenScreenPosition _position)
        {
            // Finds an oven under Ovens by the name BuildOvenStage_Func gave it.
            return _stage.transform.Find("Ovens/Oven_" + _position).GetComponent<Collider2D>();
        }

        /// <summary>
        /// The stage-8 drawer in the scene: its click collider takes input through the proxy, its
        /// occupancy trigger sits in the drawer.
        /// </summary>
        private static Stage008DrawerController BuildDrawer_Func(out GameObject _inputObj, out GameObject _openObj, out Animation _blockedAnim)
        {
            // Built inactive so every field is set before its components wake; activation and one
            // step at the end start it.
            GameObject drawerObj = new GameObject("Drawer");
            drawerObj.SetActive(false);
            drawerObj.transform.position = new Vector3(2f, 0f, 0f);
            Stage008DrawerController drawer = drawerObj.AddComponent<Stage008DrawerController>();
            GameObject closeObj = SceneRun.Child_Func(drawerObj.transform, "Close", Vector3.zero);
            _openObj = SceneRun.Child_Func(drawerObj.transform, "Open", Vector3.zero);
            SceneBuilder.SetField_Func(drawer, "drawerCloseObj", closeObj);
            SceneBuilder.SetField_Func(drawer, "drawerOpenObj", _openObj);

            // Clicks hit the DrawerInput collider and go through the input controller to the
            // proxy, which is wired to the drawer.
            _inputObj = SceneRun.Child_Func(drawerObj.transform, "DrawerInput", Vector3.zero);
            SceneBuilder.SetField_Func(drawer, "drawerInputCollider", _inputObj.AddComponent<BoxCollider2D>());
            Stage008DrawerInputProxy proxy = _inputObj.AddComponent<Stage008DrawerInputProxy>();
            SceneBuilder.SetField_Func(proxy, "drawerController", drawer);
            InputController_Script controller = _inputObj.AddComponent<InputController_Script>();
            SceneBuilder.SetField_Func(controller, "catchedInputModelArr", new[] { new CatchInterface<InputController_Script.IInputModel>(proxy) });

            // Occupancy trigger of 1.6 by 0.6 at the drawer's centre; the stage 8 tests place
            // items here to block the close.
            GameObject triggerObj = SceneRun.Child_Func(drawerObj.transform, "Occupancy", Vector3.zero);
            BoxCollider2D triggerCol = SceneRun.Trigger_Func(triggerObj, new Vector2(1.6f, 0.6f));
            SceneBuilder.SetField_Func(triggerObj.AddComponent<Stage008DrawerOccupancyTrigger>(), "drawerController", drawer);
            SceneBuilder.SetField_Func(drawer, "occupancyTrigger", triggerCol);

            // Blocked-close feedback: the Shake clip, which the drawer plays by name on its
            // Animation.
            _blockedAnim = drawerObj.AddComponent<Animation>();
            AnimationClip shakeClip = new AnimationClip { name = "Shake", length = 0.5f };
            _blockedAnim.AddClip(shakeClip, shakeClip.name);
            SceneBuilder.SetField_Func(drawer, "blockedCloseAnimation", _blockedAnim);
            SceneBuilder.SetField_Func(drawer, "blockedCloseAnimationName", shakeClip.name);
            drawerObj.SetActive(true);
            EngineLoop.Step();
            return drawer;
        }

        #endregion

        #region Player

        /// <summary>
        /// Taps the dialogue on through its rows until it closes.
        /// </summary>
        private static void FinishDialogue_Func(Transform _root)
        {
            // Presses the window's Next up to 20 times with a second after each, stopping once the
            // window hides. The final assertion fails the test if the talk is still open.
            GameObject dialogueObj = _root.Find(DialoguePath).gameObject;
            for (int i = 0; i < 20 && dialogueObj.activeSelf; i++)
            {
                dialogueObj.GetComponent<VirtuosoChallenge.UI_Dialogue_Script>().CallBtn_Next_Func();
                EngineLoop.RunSeconds(1f);
            }
            Assert.False(dialogueObj.activeSelf);
        }

        #endregion
    }
}
