/*
 * Delivers quest progress events to subscribed views, grouped by quest type. Init_Func at layer 0
 * creates the view dictionary, so subscribing or reporting progress before that fails. For each
 * view under a type, OnProgress_Func loads its table row by quest key and computes the next value.
 * It then tests that value against the goal and pushes both to the view. Subclasses supply the
 * table group, the constant value lookup, addition and the goal test.
 */
using Evmeno.FrameWork;
using Sirenix.OdinInspector;
using System.Collections.Generic;
using Evmeno.Infinite;

namespace Evmeno.QuestSystem
{
    public abstract class QuestSystem_Script<V> : Manager_C
    {
        private Dictionary<string, List<IView>> iViewListDic;//이 Dic의 Key는 Quest Type이다.


        protected abstract ITableDataGroup GetITabeDataGroup { get; }


        public abstract V GetConstantCurrentValue_Func(ITableData _iTableData);
        protected abstract V GetAdditionResult_Func(V _leftValue, V _rightValue);
        protected abstract bool IsGoal_Func(V _currentValue, V _goalValue);


        public override void Init_Func(int _layer)
        {
            if (_layer == 0)
            {
                // The dictionary exists only from this point, and the Deactivate_Func call with
                // _isInit true leaves it untouched.
                iViewListDic = new Dictionary<string, List<IView>>();

                Deactivate_Func(_isInit: true);
            }
        }

        public virtual void Activate_Func()
        {

        }

        public void SubscribeView_Func(string _questType, IView _iView)
        {
            // The first subscription for a quest type creates that type's list through the
            // factory.
            iViewListDic.GetValue_Func(_questType, () => new List<IView>()).AddNewItem_Func(_iView);
        }

        public void UnsubscribeView_Func(string _questType, IView _iView)
        {
            iViewListDic.GetValue_Func(_questType, () => new List<IView>()).Remove_Func(_iView);
        }


        public void OnProgress_Func(string _questType, V _addValue = default)
        {
            List<IView> _iViewList = null;

            // Progress for a quest type with no subscribers is ignored.
            if(iViewListDic.TryGetValue(_questType, out _iViewList))
            {
                foreach(IView _iView in _iViewList)
                {
                    string _questKey = _iView.GetQuestKey;

                    var _tableDataItem = GetITabeDataGroup.GetData_Func(_questKey);
                    QuestStackType _questStackType = _tableDataItem.GetQuestStackType;
                    V _nextValue = default;


                    // A stack type other than Constant or Moment leaves _nextValue at default, for
                    // example 0 for int, and that value is still tested against the goal.
                    if (_questStackType == QuestStackType.Constant)
                    {
                        _nextValue = GetConstantCurrentValue_Func(_tableDataItem);
                    }
                    else if (_questStackType == QuestStackType.Moment)
                    {
                        // Moment adds the increment to the view's current value. For example,
                        // current 3 plus 2 gives 5, and with goal 5 the view is told the goal is
                        // met.
                        _nextValue = GetAdditionResult_Func(_leftValue : _addValue, _rightValue: _iView.GetCurrentValue);
                    }


                    V _goalValue = _tableDataItem.GetGoalValue;
                    bool _isGoal = IsGoal_Func(_nextValue, _goalValue);

                    _iView.OnNotifyProgress_Func(_nextValue, _isGoal);
                }
            }
        }

        public virtual void Deactivate_Func(bool _isInit = false)
        {
            if (_isInit == false)
            {
                // Empties every subscriber list but keeps the quest-type keys. It is skipped
                // during init because the dictionary was just created.
                foreach (List<IView> _viewList in iViewListDic.Values)
                {
                    _viewList.Clear();
                }
            }
        }


        public interface ITableData
        {
            string GetConditionKey { get; }
            V GetGoalValue { get; }
            QuestStackType GetQuestStackType { get; }
        }

        public interface ITableDataGroup
        {
            ITableData GetData_Func(string _questKey);
        }

        public interface IView
        {
            string GetQuestKey { get; }
            V GetCurrentValue { get; }

            void OnNotifyProgress_Func(V _currentValue, bool _isGoal);
        }
    }
}
