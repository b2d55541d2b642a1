/*
 * Checks game rules through static helpers and hand-built objects, without starting the scene. The
 * tests cover which detail keys a stage's event-log schema allows, how a stage ID becomes its
 * event-log value, the fallback for a blank stage key, the collision-power observation built from
 * two colliders, and stage 12's prop colour and red-ball answer. Each test begins with
 * EngineLoop.Reset.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Game-level rules of the stage tables and event logs.
    /// </summary>
    [Collection("Engine")]
    public class GameRuleTests
    {
        /// <summary>
        /// With zero-based IDs, 11 is stage 12 and 3 is stage 4, so only the first row pairs a
        /// schema with its own stage; a null detail key is refused as well.
        /// </summary>
        [Theory]
        [InlineData(11, "Stage012Artist", "FinalDeliverResult", true)]
        [InlineData(7, "Stage012Artist", "FinalDeliverResult", false)]
        [InlineData(3, "Stage003Route", "RouteFormed", false)]
        [InlineData(2, "Stage003Route", null, false)]
        public void StageDetailKeyIsAllowedOnlyUnderTheStagesSchema(int _stageID, string _schemaKey, string _detailKey, bool _expected)
        {
            EngineLoop.Reset();
            Assert.Equal(_expected, RedBallStageDetailEventLogSchema.IsAllowedDetailKey_Func(_stageID, _schemaKey, _detailKey));
        }

        /// <summary>
        /// Trace: stage ID 4 plus 1 gives 5, and a hidden stage adds 10000, giving 10005.
        /// </summary>
        [Theory]
        [InlineData(4, false, 5)]
        [InlineData(4, true, 10005)]
        public void EventLogStageIdIsOneBasedWithHiddenOffset(int _stageID, bool _isHidden, int _expected)
        {
            EngineLoop.Reset();
            Assert.Equal(_expected, IngameSystem_Manager.GetEventLogStageIDValue_Func(_stageID, _isHidden));
        }

        /// <summary>
        /// A null key falls back to the fallback ID plus one (2 gives "3"), and a blank key with
        /// fallback -1 gives an empty string.
        /// </summary>
        [Theory]
        [InlineData(null, 2, "3")]
        [InlineData("  ", -1, "")]
        public void EventLogStageIdFromBlankKeyFallsBack(string _stageKey, int _fallbackStageID, string _expected)
        {
            EngineLoop.Reset();
            Assert.Equal(_expected, IngameSystem_Manager.ResolveEventLogStageIDFromStageKey_Func(_stageKey, _fallbackStageID));
        }

        [Fact]
        public void CollisionPowerObservationNeedsTheOtherColliderAndReadsItsClosingSpeed()
        {
            EngineLoop.Reset();
            var target = new GameObject("Target");
            var targetCol = target.AddComponent<BoxCollider2D>();
            target.AddComponent<Rigidbody2D>();
            var other = new GameObject("Other");
            other.transform.position = new Vector3(2f, 0f, 0f);
            var otherCol = other.AddComponent<BoxCollider2D>();
            // Other sits 2 units to the right and moves left at 3 units per second, so it closes
            // on the target at 3.
            other.AddComponent<Rigidbody2D>().linearVelocity = new Vector2(-3f, 0f);

            // Without the other collider, no observation is built.
            Assert.False(PropCollisionPowerUtility.TryBuildObservation_Func(null, null, targetCol, null, null, out _));
            Assert.True(PropCollisionPowerUtility.TryBuildObservation_Func(null, null, targetCol, null, otherCol, out var data));
            // collisionPower equals the closing speed of 3 to three decimal places; there is no
            // impulse, and the target is pushed left, the way Other moves.
            Assert.Equal(3f, data.collisionPower, 3);
            Assert.Equal(0f, data.impulsePower);
            Assert.Equal(Vector2.left, data.selfPushedDir);
        }

        [Fact]
        public void Stage012PropStartsInItsDefaultColourAndOnlyARedCircleIsTheAnswer()
        {
            EngineLoop.Reset();
            var propObj = new GameObject("Prop_Circle");
            var rigid = propObj.AddComponent<Rigidbody2D>();
            var col = propObj.AddComponent<BoxCollider2D>();
            var prop = propObj.AddComponent<S12_Prop_Script>();
            // Fields that the inspector would fill are set by reflection before Init_Func.
            SceneBuilder.SetField_Func(prop, "rigid", rigid);
            SceneBuilder.SetField_Func(prop, "collision2D", col);
            SceneBuilder.SetField_Func(prop, "propResultContainer", propObj.AddComponent<PropResultContainer>());
            prop.Init_Func();

            // Activating with PropColorType.none leaves the prop in its default colour, White.
            prop.Activate_Func(null, PropColorType.none);
            Assert.Equal(PropColorType.White, (int)prop.GetPropColor_Func());
            Assert.False(prop.IsStage012FinalAnswerRedBall_Func());

            prop.OnStage012PaintColor_Func(PropColorType.Red);
            // Painting none after Red keeps the red colour, so the prop still counts as the red
            // ball.
            prop.OnStage012PaintColor_Func(PropColorType.none);
            Assert.True(prop.IsStage012FinalAnswerRedBall_Func());

            // Only the name changes here, so the answer check depends on the object's name as well
            // as its colour.
            propObj.name = "Prop_Square";
            Assert.False(prop.IsStage012FinalAnswerRedBall_Func());
        }
    }
}
