/*
 * Quest rules for Infinite values: Moment increments are added with the Infinite + operator, and a
 * quest is met once the current value reaches or passes its goal.
 */
using Evmeno.FrameWork;
using Evmeno.Infinite;

namespace Evmeno.QuestSystem
{
    public abstract class QuestSystem_Infinite : QuestSystem_Script<Infinite.Infinite>
    {
        protected override Infinite.Infinite GetAdditionResult_Func(Infinite.Infinite _leftValue, Infinite.Infinite _rightValue)
        {
            return _leftValue + _rightValue;
        }

        protected override bool IsGoal_Func(Infinite.Infinite _currentValue, Infinite.Infinite _goalValue)
        {
            return _goalValue <= _currentValue;
        }
    }
}
