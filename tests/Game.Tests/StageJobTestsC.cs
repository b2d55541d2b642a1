/*
 * Exercises stage 15's rail, pipes and oven, along with several components all stages share, by
 * building small scenes in code, running the engine loop for set frames or seconds, and checking
 * positions, colours, counts and state strings. Each stage-15 test passes a build delegate to
 * StartStage15_Func. That delegate adds the test's pieces and machines to the stage before its
 * prop list is gathered; the stage is then registered as entry 14 of the stage table and entered.
 * The shared-piece tests either edit the stage-1 prefab through StartStageOne_Func or build bare
 * objects after a SceneRun reset or start. The scene, the managers and the camera are shared
 * state, so the Engine collection keeps xUnit from running these tests in parallel with one
 * another.
 */
using System.Collections.Generic;
using EventDriven;
using Evmeno.CatchInterface;
using Evmeno.DataStructure;
using Evmeno.DynamicData;
using Evmeno.InputSystem;
using Host;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Stage 15's conveyor, pipes and oven, and the pieces every stage shares (layer orders, 2D
    /// shadows, ground, move-pulse areas, move tweens, the background tiles), built as their prefabs
    /// hold them.
    /// </summary>
    [Collection("Engine")]
    public class StageJobTestsC
    {
        #region Stage 15

        /// <summary>
        /// The dough starts at local x -5 and the rail's moveSpeed is 2, so after one second the
        /// expected window of -3.2 to -2.8 centres on -5 + 2 = -3. While carried, the piece must
        /// take no input.
        /// </summary>
        [Fact]
        public void Stage15RailCarriesItsPiecesWhileOnStopsForTheBakeAndLetsThemGoAtItsEnd()
        {
            S15_Stage_Script stage = StartStage15_Func(_prefabTrf => Piece_Func(_prefabTrf, "Dough", -5f, null));
            S15_Prop_Script piece = stage.transform.Find("Dough").GetComponent<S15_Prop_Script>();
            EngineLoop.RunSeconds(1f);
            float carriedX = piece.transform.position.x;
            Assert.InRange(carriedX - stage.transform.position.x, -3.2f, -2.8f);
            Assert.False(piece.GetInputControllerClass.GetIsInputable);

            // After this key the piece must hold the x read before it, to two decimals, for a
            // whole second.
            stage.OnSendDyData_Func(DynamicData.Get("굽기시작"));
            EngineLoop.RunSeconds(1f);
            Assert.Equal(carriedX, piece.transform.position.x, 2);

            // The rail trigger spans -6 to 6 around the stage. Five more seconds at speed 2 take
            // the piece to about -3 + 10 = 7, past 6 and so beyond the rail's end, and its input
            // must then be back.
            stage.OnSendDyData_Func(DynamicData.Get("굽기완료"));
            EngineLoop.RunSeconds(5f);
            Assert.True(piece.transform.position.x - stage.transform.position.x > 6f);
            Assert.True(piece.GetInputControllerClass.GetIsInputable);
        }

        /// <summary>
        /// The pipes hand on their current form and colour; the first piece that holds the recipe
        /// turns into the memory gem on the rail, and a second one does not.
        /// </summary>
        [Fact]
        public void Stage15PipesGiveFormAndColourAndTheFirstRecipePieceBecomesTheOnlyMemoryGem()
        {
            // Dough1 at -4 is ahead of Dough2 at -5, so it is the first to reach the form mouth at
            // -2.5 and the paint mouth at 0.
            S15_Stage_Script stage = StartStage15_Func(_prefabTrf =>
            {
                Piece_Func(_prefabTrf, "Dough1", -4f, null);
                Piece_Func(_prefabTrf, "Dough2", -5f, null);
                FormMachine_Func(_prefabTrf, -2.5f);
                PaintMachine_Func(_prefabTrf, 0f);
            });
            var formMachine = stage.GetComponentInChildren<S15_FormMachineProp_Script>();
            var paintMachine = stage.GetComponentInChildren<S15_PaintingMachineProp_Script>();
            // One animation-done call on each machine moves it off its first queue entry. The form
            // machine's current renderer began as Circle, and the test then expects Star lit in
            // onColor red. The paint renderer must show (0.5, 0, 1, 1), the entry after Red.
            formMachine.CallAni_OnMachineAniDone_Func();
            paintMachine.CallAni_OnMachineAniDone_Func();
            Assert.Equal(Color.red, stage.transform.Find("FormMachine/Star").GetComponent<SpriteRenderer>().color);
            Assert.Equal(new Color(0.5f, 0f, 1f, 1f), stage.transform.Find("PaintMachine").GetComponent<SpriteRenderer>().color);

            // Three seconds at speed 2 take Dough1 from -4 to about 2 and Dough2 from -5 to about
            // 1, so both have passed both mouths.
            EngineLoop.RunSeconds(3f);

            // Dough1 is switched off once it has turned into the gem. Dough2 ends with the same
            // Star form but stays a piece. Its state string lists form, bake flag and colour, in
            // that order.
            Assert.False(stage.transform.Find("Dough1").gameObject.activeSelf);
            Assert.True(stage.transform.Find("Dough2").gameObject.activeSelf);
            Assert.Equal("Form:Star;Baked:False;Color:10", stage.transform.Find("Dough2").GetComponent<S15_Prop_Script>().GetStage15CraftOutputStateValue_Func());
            // Exactly one gem must exist, with gravityScale 0, lying further along than the
            // stage's x plus 0.5.
            MemoryGem_Script[] gemArr = stage.GetComponentsInChildren<MemoryGem_Script>();
            Assert.Single(gemArr);
            Assert.Equal(0f, gemArr[0].GetRigid.gravityScale);
            Assert.True(gemArr[0].transform.position.x > stage.transform.position.x + 0.5f);
        }

        /// <summary>
        /// The first bake result of a cycle, here the fire reaching one piece, goes to every piece in
        /// the oven and shuts the cycle; a new bake start opens it again.
        /// </summary>
        [Fact]
        public void Stage15FirstBakeResultOfACycleDecidesForEveryPieceInTheOven()
        {
            // formStateDic maps sprites to form names, so each piece's form comes from the sprite
            // set on its renderer: Star for Dough1 and Circle for Dough2, as the later assertions
            // read back.
            Sprite starSprite = new Sprite { name = "StarDough" };
            Sprite circleSprite = new Sprite { name = "CircleDough" };
            S15_Stage_Script stage = StartStage15_Func(_prefabTrf =>
            {
                var formStateDic = new Dictionary<Sprite, string> { { starSprite, "Star" }, { circleSprite, "Circle" } };
                Piece_Func(_prefabTrf, "Dough1", -1.5f, formStateDic).GetComponent<SpriteRenderer>().sprite = starSprite;
                Piece_Func(_prefabTrf, "Dough2", -0.5f, formStateDic).GetComponent<SpriteRenderer>().sprite = circleSprite;
                BakeMachine_Func(_prefabTrf);
            });
            S15_Prop_Script piece1 = stage.transform.Find("Dough1").GetComponent<S15_Prop_Script>();
            S15_Prop_Script piece2 = stage.transform.Find("Dough2").GetComponent<S15_Prop_Script>();
            // Both pieces lie inside the oven trigger, which spans -2.5 to 0.5, with the pieces at
            // -1.5 and -0.5.
            EngineLoop.RunFrames(2);

            stage.OnSendDyData_Func(DynamicData.Get("굽기시작"));
            // The fire sits at -1 - 0.5 = -1.5 with a default unit box covering -2 to -1, so it
            // touches Dough1 and not Dough2. The two frames after switching it on let its trigger
            // report the failed bake.
            stage.transform.Find("Machine_Group/BakeMachine/Fire").gameObject.SetActive(true);
            EngineLoop.RunFrames(2);
            // Dough2's success arrives after the fire's failure in the same cycle, so it changes
            // nothing: both pieces keep the form-less, unbaked state.
            piece2.OnAction_Func(ActionType.DyDataCall, DynamicData.Get(S15_Prop_Script.BakeSuccessKey));
            Assert.Equal("Form:None;Baked:False;Color:0", piece1.GetStage15CraftOutputStateValue_Func());
            Assert.Equal("Form:None;Baked:False;Color:0", piece2.GetStage15CraftOutputStateValue_Func());

            // Closing with one key and starting again with the other opens a new cycle. Dough1's
            // success is that cycle's first result, so it marks both pieces baked, and each keeps
            // its own form.
            stage.OnSendDyData_Func(DynamicData.Get("굽기완료"));
            stage.OnSendDyData_Func(DynamicData.Get("굽기시작"));
            piece1.OnAction_Func(ActionType.DyDataCall, DynamicData.Get(S15_Prop_Script.BakeSuccessKey));
            Assert.Equal("Form:Star;Baked:True;Color:0", piece1.GetStage15CraftOutputStateValue_Func());
            Assert.Equal("Form:Circle;Baked:True;Color:0", piece2.GetStage15CraftOutputStateValue_Func());
        }

        /// <summary>
        /// The stage's dynamic-data container runs an instantiate module with no conditions.
        /// Sending its key must clone the Cookie prop under CookieSpawn at that parent's position
        /// and raise the stage's Cookie count to one.
        /// </summary>
        [Fact]
        public void Stage15LeavesInstantiateToTheStageThatCreatesThePropUnderItsParent()
        {
            S15_Stage_Script stage = StartStage15_Func(_prefabTrf =>
            {
                // The source is a prefab holding a plain Prop_Script keyed Cookie. The clone has
                // to be found under parentTrf, not just anywhere in the stage.
                GameObject basePropObj = EngineLoop.CreatePrefab("Cookie");
                basePropObj.AddComponent<Rigidbody2D>();
                var basePropClass = basePropObj.AddComponent<Prop_Script>();
                SceneBuilder.SetField_Func(basePropClass, "propKey", "Cookie");
                var instantiate = _prefabTrf.gameObject.AddComponent<ActionModule_Instantiate_Script>();
                SceneBuilder.SetField_Func(instantiate, "instantiatePropClass", basePropClass);
                SceneBuilder.SetField_Func(instantiate, "parentTrf", SceneRun.Child_Func(_prefabTrf, "CookieSpawn", new Vector2(3f, 2f)).transform);
                // This replaces the empty container StartStage15_Func set, so the instantiate
                // module is the one module a DyDataCall runs.
                SceneBuilder.SetField_Func(_prefabTrf.GetComponent<S15_Stage_Script>(), "dyDataModuleCompoContainer", SceneRun.Container_Func(_prefabTrf.gameObject, ActionType.DyDataCall, new IConditionComponent[0], instantiate));
            });
            Transform parentTrf = stage.transform.Find("CookieSpawn");

            stage.OnSendDyData_Func(DynamicData.Get("Cookie"));

            Prop_Script cookie = parentTrf.GetComponentInChildren<Prop_Script>();
            Assert.NotNull(cookie);
            Assert.Equal(parentTrf.position, cookie.transform.position);
            // The count must include the new prop even though it was not in stagePropList when the
            // stage was entered.
            Assert.True(stage.TryGetPropNum_Func("Cookie", out int cookieNum));
            Assert.Equal(1, cookieNum);
        }

        #endregion

        #region Shared stage pieces

        /// <summary>
        /// Area type Drag with addOrder 3 must give 5003 on both the sorting group and the
        /// separately listed renderer, so the Drag area's own order works out to 5000.
        /// </summary>
        [Fact]
        public void StageStartSortsItsBackgroundLayersIntoTheirAreaPlusTheAddedOrder()
        {
            SortingGroup sortingGroup = null;
            SpriteRenderer srdr = null;
            StartStageOne_Func(_prefab =>
            {
                GameObject bgObj = SceneRun.Child_Func(_prefab.transform, "Bg", Vector2.zero);
                sortingGroup = bgObj.AddComponent<SortingGroup>();
                srdr = SceneRun.Child_Func(bgObj.transform, "Cloud", Vector2.zero).AddComponent<SpriteRenderer>();
                var layerOrder = bgObj.AddComponent<StageObjectLayerOrder_Script>();
                SceneBuilder.SetField_Func(layerOrder, "layerAreaType", StageLayerOrderAreaType.Drag);
                SceneBuilder.SetField_Func(layerOrder, "addOrder", 3);
                // The null entry sits beside a real group, and stage start has to get past it for
                // the assertions to be reached.
                SceneBuilder.SetField_Func(layerOrder, "sortingGroupArr", new SortingGroup[] { sortingGroup, null });
                SceneBuilder.SetField_Func(layerOrder, "rendererArr", new Renderer[] { srdr });
                SceneBuilder.SetField_Func(_prefab, "stageBackgroundLayerOrderList", new List<StageObjectLayerOrder_Script> { layerOrder });
            });
            Transform bgTrf = IngameSystem_Manager.Instance.GetCurrentStageClass.transform.Find("Bg");

            Assert.Equal(5003, bgTrf.GetComponent<SortingGroup>().sortingOrder);
            Assert.Equal(5003, bgTrf.Find("Cloud").GetComponent<SpriteRenderer>().sortingOrder);
        }

        /// <summary>
        /// The prop's shadow sits on the top of the shadow ground below it, smaller and fainter with
        /// the height; a blocker hit first hides it.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void PropShadowLandsOnTheGroundBelowShrunkAndFadedUnlessABlockerIsHitFirst(bool _isBlocked)
        {
            // The shadow child starts at x scale 2, so the expected 0.95 is that width times
            // 0.475.
            StartStageOne_Func(_prefab =>
            {
                Transform propTrf = _prefab.transform.Find("Prop");
                GameObject shadowObj = SceneRun.Child_Func(propTrf, "Shadow", Vector2.zero);
                shadowObj.transform.localScale = new Vector3(2f, 1f, 1f);
                var caster = propTrf.gameObject.AddComponent<ShadowCaster2D_Script>();
                SceneBuilder.SetField_Func(caster, "shadowObj", shadowObj);
                SceneBuilder.SetField_Func(caster, "shadowTransform", shadowObj.transform);
                SceneBuilder.SetField_Func(caster, "shadowRenderer", shadowObj.AddComponent<SpriteRenderer>());

                // The ground box is 16 by 1 and centred at y -4, so its top is at -3.5, the height
                // where the shadow is expected.
                GameObject groundObj = SceneRun.Child_Func(_prefab.transform, "ShadowGround", new Vector2(0f, -4f));
                var groundCol = groundObj.AddComponent<BoxCollider2D>();
                groundCol.size = new Vector2(16f, 1f);
                var shadowGround = groundObj.AddComponent<ShadowGround2D_Script>();
                SceneBuilder.SetField_Func(shadowGround, "boxCol", groundCol);
                SceneBuilder.SetField_Func(shadowGround, "srdr", groundObj.AddComponent<SpriteRenderer>());
                SceneBuilder.SetField_Func(_prefab, "stageShadowGroundList", new List<ShadowGround2D_Script> { shadowGround });

                if (_isBlocked)
                {
                    // The blocker at (-4, -3), with a default unit box covering y -3.5 to -2.5,
                    // lies straight under the prop at x -4, between it and the ground top. It is
                    // on the Ground layer.
                    GameObject blockerObj = SceneRun.Child_Func(_prefab.transform, "Table", new Vector2(-4f, -3f));
                    blockerObj.layer = LayerMask.NameToLayer("Ground");
                    SceneBuilder.SetField_Func(blockerObj.AddComponent<ShadowBlocker2D_Script>(), "col", blockerObj.AddComponent<BoxCollider2D>());
                }
            });
            Transform stageTrf = IngameSystem_Manager.Instance.GetCurrentStageClass.transform;
            // This puts the prop at (-4, -2), 1.5 above the ground top. The Step lets the caster
            // run once at the new place before the checks.
            stageTrf.Find("Prop").position = stageTrf.Find("ShadowGround").position + new Vector3(-4f, 2f, 0f);
            EngineLoop.Step();

            Transform shadowTrf = stageTrf.Find("Prop/Shadow");
            // In both cases the shadow ground's own renderer is expected to end up fully
            // transparent.
            Assert.Equal(0f, stageTrf.Find("ShadowGround").GetComponent<SpriteRenderer>().color.a);
            Assert.Equal(!_isBlocked, shadowTrf.gameObject.activeSelf);
            if (_isBlocked)
                return;
            Assert.Equal(stageTrf.Find("ShadowGround").position.y + 0.5f, shadowTrf.position.y, 3);
            Assert.Equal(2f * 0.475f, shadowTrf.localScale.x, 3);
            Assert.Equal(0.25f, shadowTrf.GetComponent<SpriteRenderer>().color.a, 3);
        }

        /// <summary>
        /// The prefab's ground gets a second box, and both start disabled. After stage start,
        /// exactly two colliders must exist on it, both switched on through colArr.
        /// </summary>
        [Fact]
        public void StageStartSwitchesAllItsGroundCollidersOnTogether()
        {
            StartStageOne_Func(_prefab =>
            {
                Transform groundTrf = _prefab.transform.Find("Ground");
                var secondCol = groundTrf.gameObject.AddComponent<BoxCollider2D>();
                Collider2D[] colArr = { groundTrf.GetComponent<BoxCollider2D>(), secondCol };
                foreach (Collider2D col in colArr) col.enabled = false;
                SceneBuilder.SetField_Func(groundTrf.GetComponent<Ground_Script>(), "colArr", colArr);
            });

            Collider2D[] stageColArr = IngameSystem_Manager.Instance.GetCurrentStageClass.transform.Find("Ground").gameObject.GetComponents<Collider2D>();
            Assert.Equal(2, stageColArr.Length);
            Assert.All(stageColArr, _col => Assert.True(_col.enabled));
        }

        /// <summary>
        /// A towel rubbing inside the area sends the host a pulse for each 0.2 it moves; standing
        /// still sends none.
        /// </summary>
        [Fact]
        public void MovePulseAreaSendsAPulseForEachStretchTheTargetMovesInside()
        {
            // The ball only counts. Each pulse the area sends to it, as its module host, arrives
            // as a TriggerEnter and raises the count module by one.
            SceneRun.Reset_Func();
            Prop_Script ball = Prop_Func(new GameObject("Ball"), new Vector2(0f, 5f), "Ball");
            var count = ball.gameObject.AddComponent<ModuleCompoCountScript>();
            SceneBuilder.SetField_Func(ball, "triggerEnterCompoContainer", SceneRun.Container_Func(ball.gameObject, ActionType.TriggerEnter, new IConditionComponent[0], count));
            ball.Init_Func();
            ball.Activate_Func();

            var areaObj = new GameObject("RubArea");
            // The area is 4 by 1 at the origin, spanning x -2 to 2. The towel starts at -1, so its
            // whole one-unit run stays inside.
            SceneRun.Trigger_Func(areaObj, new Vector2(4f, 1f));
            var pulse = areaObj.AddComponent<PropAreaMovePulseTrigger_Script>();
            SceneBuilder.SetField_Func(pulse, "iModuleHost", ball);
            SceneBuilder.SetField_Func(pulse, "triggerKey", "Rub");
            SceneBuilder.SetField_Func(pulse, "targetPropKey", "Towel");
            Prop_Script towel = Prop_Func(new GameObject("Towel"), new Vector2(-1f, 0f), "Towel");
            towel.Init_Func();
            towel.Activate_Func();
            EngineLoop.Step();

            // One second at 1 unit per second covers 1.0, which at one pulse per 0.2 gives five;
            // four is also allowed, for where the frame steps fall.
            towel.GetRigid.linearVelocity = new Vector2(1f, 0f);
            EngineLoop.RunSeconds(1f);
            Assert.InRange(count.GetCurrentCount_Func(), 4, 5);

            int movedCount = count.GetCurrentCount_Func();
            // With the towel still, no further pulse may come, so the count is compared with the
            // value read just before.
            towel.GetRigid.linearVelocity = Vector2.zero;
            EngineLoop.RunSeconds(1f);
            Assert.Equal(movedCount, count.GetCurrentCount_Func());
        }

        /// <summary>
        /// The offset is taken from where the mover stands when triggered, so the next trigger moves
        /// on from the end of the last move.
        /// </summary>
        [Fact]
        public void MoveTweenMovesByItsOffsetCallsBackAndTheNextTriggerMovesOnFromThere()
        {
            // The panel is a child of the door at the origin and starts at world (1, 0). The
            // offset (0, 2, 0) moves only its y.
            SceneRun.Reset_Func();
            Prop_Script door = Prop_Func(new GameObject("Door"), Vector2.zero, "Door");
            Transform panelTrf = SceneRun.Child_Func(door.transform, "Panel", new Vector2(1f, 0f)).transform;
            var move = door.gameObject.AddComponent<PropCompo_MoveTwn_Script>();
            SceneBuilder.SetField_Func(move, "moveTrf", panelTrf);
            SceneBuilder.SetField_Func(move, "moveType", PropCompo_MoveTwn_Script.MoveType.ByOffset);
            SceneBuilder.SetField_Func(move, "moveOffset", new Vector3(0f, 2f, 0f));
            int completeCount = 0;
            var onComplete = new UnityEvent();
            onComplete.AddListener(() => completeCount++);
            SceneBuilder.SetField_Func(move, "onComplete", onComplete);
            SceneBuilder.SetField_Func(door, "triggerEnterCompoContainer", SceneRun.Container_Func(door.gameObject, ActionType.TriggerEnter, new IConditionComponent[0], move));
            door.Init_Func();
            door.Activate_Func();

            // Half a second in, the panel must be near y 1, halfway to 2. After another second it
            // must sit exactly at (1, 2, 0), with onComplete run once.
            door.OnTriggerEnter_Func(null, "Open");
            EngineLoop.RunSeconds(0.5f);
            Assert.Equal(1f, panelTrf.position.y, 1);
            EngineLoop.RunSeconds(1f);
            Assert.Equal(new Vector3(1f, 2f, 0f), panelTrf.position);
            Assert.Equal(1, completeCount);

            // The second move starts from (1, 2, 0), where the first one ended, so it finishes at
            // (1, 4, 0) and the callback count reaches two.
            door.OnTriggerEnter_Func(null, "Open");
            EngineLoop.RunSeconds(1.5f);
            Assert.Equal(new Vector3(1f, 4f, 0f), panelTrf.position);
            Assert.Equal(2, completeCount);
        }

        /// <summary>
        /// The background keeps a 3x3 grid of tiles round the camera, snapped to the tile step (tile
        /// width less the seam overlap) and moved at the parallax rate.
        /// </summary>
        [Fact]
        public void BackgroundTilesFollowTheCameraSnappedToTheirStepAtTheParallaxRate()
        {
            // The object is built inactive so that parallax is already set when Unity runs the
            // repeater's Awake and OnEnable on SetActive(true).
            SceneRun.Start_Func();
            var bgObj = new GameObject("BG");
            bgObj.SetActive(false);
            GameObject tileObj = SceneRun.Child_Func(bgObj.transform, "Tile", Vector2.zero);
            tileObj.transform.localScale = new Vector3(2f, 2f, 1f);
            tileObj.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "Wall" };
            var repeater = bgObj.AddComponent<BG_WorldTileRepeater_Script>();
            SceneBuilder.SetField_Func(repeater, "parallax", 0.5f);
            bgObj.SetActive(true);

            // With the camera at x 10 and parallax 0.5, the expected centre tile x of 10.97
            // matches 10 × 0.5 = 5 plus three steps of 1.99.
            Camera.main.transform.position = new Vector3(10f, 0f, -10f);
            EngineLoop.Step();

            // Nine children make the 3x3 grid, named by column and row. Tile(1,-1) is one step
            // right of and one step down from the centre: 10.97 + 1.99 = 12.96, and 0 - 1.99 =
            // -1.99.
            Assert.Equal(9, bgObj.transform.childCount);
            Assert.Equal(10.97f, bgObj.transform.Find("Tile(0,0)").position.x, 3);
            Assert.Equal(12.96f, bgObj.transform.Find("Tile(1,-1)").position.x, 3);
            Assert.Equal(-1.99f, bgObj.transform.Find("Tile(1,-1)").position.y, 3);
        }

        [Fact]
        public void BackgroundTileOnTheRepeatersOwnObjectIsClonedWithoutItsRepeaterBuildingAgain()
        {
            // Here the sprite sits on the repeater's own object rather than on a child. Exactly
            // eight children are expected, where the separate-tile test above gets nine.
            SceneRun.Start_Func();
            var bgObj = new GameObject("BG");
            bgObj.SetActive(false);
            bgObj.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "Wall" };
            bgObj.AddComponent<BG_WorldTileRepeater_Script>();
            bgObj.SetActive(true);

            Assert.Equal(8, bgObj.transform.childCount);
        }

        #endregion

        #region Builders

        /// <summary>
        /// The scene with stage 15 as the test builds it (rail on a belt, ground), started and
        /// entered as the stage table's fifteenth stage.
        /// </summary>
        private static S15_Stage_Script StartStage15_Func(System.Action<Transform> _buildDel)
        {
            // The stage starts with an empty DyDataCall container with no conditions, which a test
            // may replace. It gets rail speed 2, a Rail animation clip, and Star as its
            // memoryGemFormKey.
            GameObject root = SceneRun.Build_Func();
            GameObject stageObj = EngineLoop.CreatePrefab("Stage_015");
            var stage = stageObj.AddComponent<S15_Stage_Script>();
            SceneBuilder.SetField_Func(stage, "dyDataModuleCompoContainer", SceneRun.Container_Func(stageObj, ActionType.DyDataCall, new IConditionComponent[0]));
            SceneBuilder.SetField_Func(stage, "moveSpeed", 2f);
            var railAnim = stageObj.AddComponent<Animation>();
            railAnim.clip = new AnimationClip { name = "Rail" };
            SceneBuilder.SetField_Func(stage, "railAnim", railAnim);
            SceneBuilder.SetField_Func(stage, "memoryGemFormKey", "Star");

            // The belt's 12 by 1 box is centred at y -0.5, so its top is at 0, where the pieces
            // rest.
            GameObject groundObj = SceneRun.Child_Func(stageObj.transform, "Belt", new Vector2(0f, -0.5f));
            var beltCol = groundObj.AddComponent<BoxCollider2D>();
            beltCol.size = new Vector2(12f, 1f);
            var ground = groundObj.AddComponent<Ground_Script>();
            SceneBuilder.SetField_Func(ground, "colArr", new Collider2D[] { beltCol });
            SceneBuilder.SetField_Func(stage, "groundClass", ground);

            // The rail trigger is 12 by 1 at y 0.5, so it spans x -6 to 6 and y 0 to 1.
            // PropCollusion_Script is pointed at the stage through a CatchInterface.
            GameObject railObj = SceneRun.Child_Func(stageObj.transform, "Rail", new Vector2(0f, 0.5f));
            SceneRun.Trigger_Func(railObj, new Vector2(12f, 1f));
            SceneBuilder.SetField_Func(railObj.AddComponent<PropCollusion_Script>(), "iCatchInterface", new CatchInterface<IModuleHost>(stage));

            // This gem prefab is handed to the stage, with its rigidbody wired into
            // MemoryGem_Script and a half-unit box.
            GameObject gemObj = EngineLoop.CreatePrefab("MemoryGem");
            SceneBuilder.SetField_Func(gemObj.AddComponent<MemoryGem_Script>(), "rigid", gemObj.AddComponent<Rigidbody2D>());
            gemObj.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
            SceneBuilder.SetField_Func(stage, "memoryGem", gemObj.GetComponent<MemoryGem_Script>());

            // The delegate runs before stagePropList is gathered. That way every Prop_Script it
            // adds is listed, inactive ones included through the true argument.
            _buildDel(stageObj.transform);
            SceneBuilder.SetField_Func(stage, "stagePropList", new List<Prop_Script>(stageObj.GetComponentsInChildren<Prop_Script>(true)));
            SceneBuilder.SetField_Func(stage, "stageCharacterList", new List<Character_Script>());
            // Entry 14 of the stage table is the fifteenth stage. Pointing it at this stage makes
            // OnStage_Func(14) enter it, and the cast on return relies on that.
            DataBase_Manager.Instance.GetStage.GetDataArr[14].mainStageClass = stage;

            root.SetActive(true);
            EngineLoop.RunSeconds(1f);
            IngameSystem_Manager.Instance.OnStage_Func(14);
            EngineLoop.Step();
            return (S15_Stage_Script)IngameSystem_Manager.Instance.GetCurrentStageClass;
        }

        /// <summary>
        /// A dough piece resting on the belt inside the rail trigger, its input taken by an
        /// InputController.
        /// </summary>
        private static S15_Prop_Script Piece_Func(Transform _stageTrf, string _name, float _x, Dictionary<Sprite, string> _formStateDic)
        {
            // At y 0.25, the 0.5-high box rests with its bottom on the belt top at 0, inside the
            // rail trigger's y band.
            GameObject obj = SceneRun.Child_Func(_stageTrf, _name, new Vector2(_x, 0.25f));
            var rigid = obj.AddComponent<Rigidbody2D>();
            var col = obj.AddComponent<BoxCollider2D>();
            col.size = new Vector2(0.5f, 0.5f);
            var piece = obj.AddComponent<S15_Prop_Script>();
            SceneBuilder.SetField_Func(piece, "rigid", rigid);
            SceneBuilder.SetField_Func(piece, "collision2D", col);
            SceneBuilder.SetField_Func(piece, "mainSrdr", obj.AddComponent<SpriteRenderer>());
            SceneBuilder.SetField_Func(piece, "propKey", "Dough");
            // A null form table becomes an empty one, so tests that never check forms need not
            // build a table.
            SceneBuilder.SetField_Func(piece, "formStateDic", _formStateDic ?? new Dictionary<Sprite, string>());
            var controller = obj.AddComponent<InputController_Script>();
            // The controller's only input model is the piece itself. The rail test reads
            // GetIsInputable through this controller.
            SceneBuilder.SetField_Func(controller, "catchedInputModelArr", new[] { new CatchInterface<InputController_Script.IInputModel>(piece) });
            SceneBuilder.SetField_Func(piece, "inputControllerClass", controller);
            return piece;
        }

        /// <summary>
        /// The form pipe: a circle and a star form in turn, the chosen one lit.
        /// </summary>
        private static void FormMachine_Func(Transform _stageTrf, float _x)
        {
            // The machine sits at y 0.5, over the rail, with its mouth trigger at its own centre.
            GameObject obj = SceneRun.Child_Func(_stageTrf, "FormMachine", new Vector2(_x, 0.5f));
            var machine = obj.AddComponent<S15_FormMachineProp_Script>();
            SpriteRenderer circleSrdr = SceneRun.Child_Func(obj.transform, "Circle", Vector2.zero).AddComponent<SpriteRenderer>();
            SpriteRenderer starSrdr = SceneRun.Child_Func(obj.transform, "Star", Vector2.zero).AddComponent<SpriteRenderer>();
            SceneBuilder.SetField_Func(machine, "onColor", Color.red);
            // currentSrdr starts on the Circle renderer, which matches the first queue entry.
            SceneBuilder.SetField_Func(machine, "currentSrdr", circleSrdr);
            var queue = new CirculateQueue<S15_MachineProp_Script<SpriteRenderer>.Data<SpriteRenderer>>();
            SceneBuilder.SetField_Func(queue, "itemArr", new[]
            {
                new S15_MachineProp_Script<SpriteRenderer>.Data<SpriteRenderer> { key = "Circle", value = circleSrdr },
                new S15_MachineProp_Script<SpriteRenderer>.Data<SpriteRenderer> { key = "Star", value = starSrdr },
            });
            SceneBuilder.SetField_Func(machine, "dyDataKeyCQ", queue);
            // onTrigger is the condition component placed on the mouth by MachineTrigger_Func.
            SceneBuilder.SetField_Func(machine, "onTrigger", MachineTrigger_Func(obj, machine));
        }

        /// <summary>
        /// The colour pipe: red and violet in turn, shown on its own renderer.
        /// </summary>
        private static void PaintMachine_Func(Transform _stageTrf, float _x)
        {
            GameObject obj = SceneRun.Child_Func(_stageTrf, "PaintMachine", new Vector2(_x, 0.5f));
            var machine = obj.AddComponent<S15_PaintingMachineProp_Script>();
            var anim = obj.AddComponent<Animation>();
            anim.clip = new AnimationClip { name = "Paint" };
            SceneBuilder.SetField_Func(machine, "anim", anim);
            // With no machine renderers listed, the machine's own renderer is currentSrdr, the one
            // the form-and-colour test reads.
            SceneBuilder.SetField_Func(machine, "machineSrdrArr", new SpriteRenderer[0]);
            SceneBuilder.SetField_Func(machine, "currentSrdr", obj.AddComponent<SpriteRenderer>());
            var queue = new CirculateQueue<S15_MachineProp_Script<PropColorType>.Data<PropColorType>>();
            SceneBuilder.SetField_Func(queue, "itemArr", new[]
            {
                new S15_MachineProp_Script<PropColorType>.Data<PropColorType> { key = "Red", value = PropColorType.Red },
                new S15_MachineProp_Script<PropColorType>.Data<PropColorType> { key = "Violet", value = PropColorType.Violet },
            });
            SceneBuilder.SetField_Func(machine, "dyDataKeyCQ", queue);
            SceneBuilder.SetField_Func(machine, "onTrigger", MachineTrigger_Func(obj, machine));
        }

        /// <summary>
        /// The pipe's mouth over the rail: a trigger telling the machine which piece passes, and the
        /// area that counts the pieces in it.
        /// </summary>
        private static ConditionCompo_OnTrigger_Script MachineTrigger_Func(GameObject _machineObj, IModuleHost _machine)
        {
            // The mouth is 0.5 by 1 at the machine's centre, so with the machine at y 0.5 it
            // covers y 0 to 1, the same band as the rail trigger.
            GameObject obj = SceneRun.Child_Func(_machineObj.transform, "Mouth", Vector2.zero);
            SceneRun.Trigger_Func(obj, new Vector2(0.5f, 1f));
            var trigger = obj.AddComponent<PropTrigger_Script>();
            SceneBuilder.SetField_Func(trigger, "iModuleHost", _machine);
            SceneBuilder.SetField_Func(trigger, "catchedColList", new List<Collider2D>());
            // The condition component shares the mouth object with the trigger, and the caller
            // stores it as the machine's onTrigger.
            return obj.AddComponent<ConditionCompo_OnTrigger_Script>();
        }

        /// <summary>
        /// The oven over the rail, counting the pieces in it, and its fire, switched on while it
        /// burns, reporting a failed bake to the pieces it reaches.
        /// </summary>
        private static void BakeMachine_Func(Transform _stageTrf)
        {
            // The Machine_Group/BakeMachine/Fire path is the one the oven test looks up to switch
            // the fire on.
            GameObject groupObj = SceneRun.Child_Func(_stageTrf, "Machine_Group", Vector2.zero);
            GameObject machineObj = SceneRun.Child_Func(groupObj.transform, "BakeMachine", new Vector2(-1f, 0.5f));
            var machine = machineObj.AddComponent<Prop_Script>();
            SceneBuilder.SetField_Func(machine, "propKey", "BakeMachine");

            GameObject ovenObj = SceneRun.Child_Func(machineObj.transform, "Oven", Vector2.zero);
            // The oven trigger is 3 by 1 at machine x -1, so it spans -2.5 to 0.5 and holds pieces
            // placed at -1.5 and -0.5 together.
            SceneRun.Trigger_Func(ovenObj, new Vector2(3f, 1f));
            ovenObj.AddComponent<ConditionCompo_OnTrigger_Script>();

            GameObject fireObj = SceneRun.Child_Func(machineObj.transform, "Fire", new Vector2(-0.5f, 0f));
            var fireCol = fireObj.AddComponent<BoxCollider2D>();
            fireCol.isTrigger = true;
            var fire = fireObj.AddComponent<PropTrigger_Script>();
            SceneBuilder.SetField_Func(fire, "iModuleHost", machine);
            // With SendingOther and BakeFailKey, the fire is expected to pass the failed bake on
            // to the pieces it touches, as the oven test relies on.
            SceneBuilder.SetField_Func(fire, "sendType", PropTrigger_Script.SendType.SendingOther);
            SceneBuilder.SetField_Func(fire, "triggerKey", S15_Prop_Script.BakeFailKey);
            SceneBuilder.SetField_Func(fire, "catchedColList", new List<Collider2D>());
            // The fire is built inactive; the oven test switches it on only after the bake has
            // started.
            fireObj.SetActive(false);
        }

        /// <summary>
        /// Stage 1 of the scene with what the test adds to its prefab, started and entered.
        /// </summary>
        private static void StartStageOne_Func(System.Action<StageSystem_Script> _buildDel)
        {
            // The delegate edits the stage-1 prefab loaded from Resources before the root is
            // activated. That stage is then entered as index 0.
            GameObject root = SceneRun.Build_Func();
            _buildDel(Resources.Load<StageSystem_Script>(string.Format(SceneBuilder.StagePrefabPathFormat, 1)));
            root.SetActive(true);
            EngineLoop.RunSeconds(1f);
            IngameSystem_Manager.Instance.OnStage_Func(0);
            EngineLoop.Step();
        }

        /// <summary>
        /// Sets the key and physics control mode Off on a prop made by SceneRun.Prop_Func at the
        /// given place. Callers still call Init_Func and Activate_Func themselves, after wiring
        /// their modules.
        /// </summary>
        private static Prop_Script Prop_Func(GameObject _propObj, Vector2 _pos, string _propKey)
        {
            Prop_Script prop = SceneRun.Prop_Func(_propObj, _pos);
            SceneBuilder.SetField_Func(prop, "propKey", _propKey);
            SceneBuilder.SetField_Func(prop, "defaultPhysicsControlMode", Prop_Script.PropDefaultPhysicsControlMode.Off);
            return prop;
        }

        #endregion
    }
}
