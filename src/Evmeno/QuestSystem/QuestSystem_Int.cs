/*
 * Integer quest rules: increments are added as int, and the goal is met when the current value is
 * at least the goal.
 */
using Evmeno.FrameWork;

namespace Evmeno.QuestSystem
{
    public abstract class QuestSystem_Int : QuestSystem_Script<int>
    {
        protected override int GetAdditionResult_Func(int _leftValue, int _rightValue)
        {
            return _leftValue + _rightValue;
        }

        protected override bool IsGoal_Func(int _currentValue, int _goalValue)
        {
            return _goalValue <= _currentValue;
        }
    }
}
