using System;
using System.Collections.Generic;
using Evmeno;
using Evmeno.DataStructure;
using Evmeno.DynamicData;
using Evmeno.TimeWatch;
using Host;
using UnityEngine;
using Xunit;
using InfiniteNum = Evmeno.Infinite.Infinite;

namespace Game.Tests
{
    /// <summary>
    /// The collection keeps these tests from running in parallel, since every test resets and
    /// drives the one shared EngineLoop.
    /// </summary>
    [Collection("Engine")]
    public class UtilityTests
    {
        // ---------- collections ----------
        [Theory]
        [InlineData(null, 1, false)]
        [InlineData(new[] { 7 }, 1, true)]
        [InlineData(new[] { 7 }, 2, false)]
        public void IsHave_CountsAgainstRankAndTakesNull(int[] _arr, int _rank, bool _expected)
        {
            EngineLoop.Reset();
            Assert.Equal(_expected, _arr.IsHave_Func(_rank));
            // The null array becomes a null List so the list overload is also checked for taking
            // null instead of throwing.
            Assert.Equal(_expected, (_arr == null ? null : new List<int>(_arr)).IsHave_Func(_rank));
        }

        [Theory]
        [InlineData(new[] { 10, 20, 30 }, -1, false, 0)]
        [InlineData(new[] { 10, 20, 30 }, 2, true, 30)]
        [InlineData(new[] { 10, 20, 30 }, 3, false, 0)]
        [InlineData(null, 0, false, 0)]
        public void TryGetItem_RefusesIndexOutsideListAndNullList(int[] _arr, int _index, bool _expected, int _expectedItem)
        {
            EngineLoop.Reset();
            Assert.Equal(_expected, _arr.TryGetItem_Func(_index, out int item));
            // On refusal the out item is left at the default 0.
            Assert.Equal(_expectedItem, item);
        }

        [Fact]
        public void ListAddAndRemove_KeepOrDropRepeats()
        {
            EngineLoop.Reset();
            var list = new List<string>();
            list.AddNewItem_Func("a");
            list.AddNewItem_Func("a");
            Assert.Single(list);
            // Only _canOverlap lets a repeat in, so the list now holds "a" twice.
            list.AddNewItem_Func("a", _canOverlap: true);
            Assert.False(list.TryAddNew_Func("a"));
            Assert.True(list.TryAddNew_Func("b"));
            // Passing true removes every repeat: [a, a, b] becomes [b].
            Assert.True(list.TryRemove_Func("a", true));
            Assert.Equal(new[] { "b" }, list);
            Assert.False(list.TryRemove_Func("a"));
            Assert.False(((List<string>)null).TryRemove_Func("a"));
        }

        [Fact]
        public void GetValue_AddsFromFactoryOnlyWhenMissing()
        {
            EngineLoop.Reset();
            var dic = new Dictionary<string, List<int>>();
            int made = 0;
            List<int> first = dic.GetValue_Func("a", () => { made++; return new List<int>(); });
            List<int> second = dic.GetValue_Func("a", () => { made++; return new List<int>(); });
            Assert.Same(first, second);
            Assert.Equal(1, made);
            Assert.Same(first, dic["a"]);
            // With no factory, a missing key gives null.
            Assert.Null(dic.GetValue_Func("missing"));
            Assert.Null(((Dictionary<string, List<int>>)null).GetValue_Func("a"));
        }

        [Fact]
        public void StaticCollections_ShareOneInstancePerId()
        {
            EngineLoop.Reset();
            List<int> list = StaticList<int>.Get_Func("UtilityTests");
            list.Add(1);
            // The false overload hands back the shared list as it is; the plain overload empties
            // it first, as the next check shows.
            Assert.Same(list, StaticList<int>.Get_Func(false, "UtilityTests"));
            Assert.Single(list);
            Assert.Empty(StaticList<int>.Get_Func("UtilityTests"));
            // Dereferencing drops the shared instance, so the next Get builds a new one.
            StaticList<int>.OnDispose_Func("UtilityTests", DisposeType.Dereferencing);
            Assert.NotSame(list, StaticList<int>.Get_Func("UtilityTests"));

            Dictionary<string, int> dic = StaticDic<string, int>.Get_Func("UtilityTests");
            dic["k"] = 1;
            Assert.Same(dic, StaticDic<string, int>.Get_Func(false, "UtilityTests"));
            Assert.Empty(StaticDic<string, int>.Get_Func("UtilityTests"));

            // Size 3, filled from the factory: [5, 5, 5].
            int[] arr = StaticArr<int>.Get_Func(3, true, () => 5, "UtilityTests");
            Assert.Equal(new[] { 5, 5, 5 }, arr);
            StaticArr<int>.SetSize_Func(4, "UtilityTests");
            // A smaller size argument does not shrink the array: it stays at the 4 set above.
            Assert.Equal(4, StaticArr<int>.Get_Func(1, false, null, "UtilityTests").Length);
        }

        [Fact]
        public void ListDic_TakesByKeyAndRefusesRepeatedKey()
        {
            EngineLoop.Reset();
            var listDic = new ListDic<string, int>();
            listDic.Add_Func("a", 1);
            Assert.Throws<ArgumentException>(() => listDic.Add_Func("a", 2));
            Assert.True(listDic.TryTake_Func("a", out int value));
            Assert.Equal(1, value);
            Assert.False(listDic.TryTake_Func("a", out _));
        }

        [Fact]
        public void GetPath_JoinsNamesFromRoot()
        {
            EngineLoop.Reset();
            var root = new GameObject("Root");
            var child = new GameObject("Child");
            var leaf = new GameObject("Leaf");
            child.transform.SetParent(root.transform);
            leaf.transform.SetParent(child.transform);
            Assert.Equal("Root/Child/Leaf", leaf.transform.GetPath_Func());
            Assert.Equal("Root", Evmeno_Library.GetPath_Func(root.transform));
        }

        // ---------- coroutines ----------
        [Fact]
        public void Invoke_WaitsTheDelayOnTheFrameLoop()
        {
            EngineLoop.Reset();
            int called = 0;
            Coroutine_C.Invoke_Func(() => called++, 0.5f);
            EngineLoop.RunSeconds(0.4f);
            Assert.Equal(0, called);
            // 0.4 s is short of the 0.5 s delay; the extra 0.2 s carries it past.
            EngineLoop.RunSeconds(0.2f);
            Assert.Equal(1, called);

            // A zero delay still waits for a later frame.
            Coroutine_C.Invoke_Func(() => called++, 0f);
            Assert.Equal(1, called);
            EngineLoop.RunFrames(2);
            Assert.Equal(2, called);
        }

        [Fact]
        public void TimeWatch_CountsDownOnceAndStops()
        {
            EngineLoop.Reset();
            int done = 0;
            var timeWatch = new TimeWatch();
            timeWatch.Activate_Func(1, () => done++);
            // StopAndStart: a second activation adds its time to one running countdown.
            timeWatch.Activate_Func(1, () => done++);
            // 1.5 s is past one activation but short of the combined 2 s.
            EngineLoop.RunSeconds(1.5f);
            Assert.True(timeWatch.IsActivate);
            Assert.Equal(0, done);
            EngineLoop.RunSeconds(0.6f);
            // Two activations still fire only one callback.
            Assert.Equal(1, done);
            Assert.False(timeWatch.IsActivate);

            timeWatch.Activate_Func(1, () => done++);
            // Deactivating drops the pending callback, so done stays 1 after 2 s.
            timeWatch.Deactivate_Func();
            Assert.False(timeWatch.IsActivate);
            EngineLoop.RunSeconds(2f);
            Assert.Equal(1, done);
        }

        class CorHolder
        {
            public CoroutineData corData;
            public int count;

            public System.Collections.IEnumerator Count_Cor(int _frames)
            {
                for (int i = 0; i < _frames; i++) { count++; yield return null; }
            }
        }

        [Fact]
        public void CoroutineData_StartWhenStopWaitsForTheRunningOne()
        {
            EngineLoop.Reset();
            var holder = new CorHolder();
            holder.corData.StartCoroutine_Func(holder.Count_Cor(3));
            holder.corData.StartCoroutine_Func(holder.Count_Cor(3), CoroutineStartType.StartWhenStop);
            // While the first coroutine runs, the StartWhenStop request is not run: after 5 frames
            // the count is 3, not 5, and nothing is left pending.
            EngineLoop.RunFrames(5);
            Assert.Equal(3, holder.count);
            Assert.False(holder.corData.IsActivate);

            // When nothing runs, the start is immediate and the first step runs inside the call.
            holder.corData.StartCoroutine_Func(holder.Count_Cor(100), CoroutineStartType.StartWhenStop);
            Assert.True(holder.corData.IsActivate);
            holder.corData.StopCoroutine_Func();
            EngineLoop.RunFrames(5);
            // 4 = the first 3 plus the step taken during the start; stopping prevents any more.
            Assert.Equal(4, holder.count);
            Assert.False(holder.corData.IsActivate);
        }

        [Fact]
        public void PlayFunc_CallsBackWhenTheClipHasEnded()
        {
            EngineLoop.Reset();
            var anim = new GameObject("Anim").AddComponent<Animation>();
            var clip = new AnimationClip { name = "Unlock", length = 0.5f };
            int done = 0;
            anim.Play_Func(clip, () => done++);
            Assert.True(anim.IsPlaying_Func(clip));
            EngineLoop.RunSeconds(0.4f);
            Assert.Equal(0, done);
            EngineLoop.RunSeconds(0.2f);
            Assert.Equal(1, done);
            Assert.False(anim.IsPlaying_Func(clip));

            // Immediately jumps to the end pose: nothing left to play, the callback comes at once.
            anim.Play_Func(clip, false, true, 1f, -1f, () => done++);
            Assert.Equal(2, done);
            Assert.False(anim.isPlaying);
        }

        // ---------- numbers ----------
        [Fact]
        public void Infinite_AddsComparesAndDivides()
        {
            EngineLoop.Reset();
            InfiniteNum sum = (InfiniteNum)2 + 3;
            Assert.True(sum <= 5);
            Assert.False(sum <= 4);
            Assert.Equal(0.25, (InfiniteNum)1 / 4, 10);
            Assert.True(new InfiniteNum(0).IsEmpty);

            // 2^1100 is far past double; the ratio still comes out.
            InfiniteNum huge = 1;
            for (int i = 0; i < 1100; i++) huge = huge + huge;
            // (2h) / h is exactly 2 however large h grows.
            Assert.Equal(2.0, (huge + huge) / huge, 10);
        }

        [Theory]
        [InlineData(999, 1, "999")]
        [InlineData(12345, 1, "12.3A")]
        [InlineData(12399, 0, "12A")]
        [InlineData(-1500, 1, "-1.5A")]
        public void Infinite_ShortText(int _value, int _point, string _expected)
        {
            EngineLoop.Reset();
            Assert.Equal(_expected, ((InfiniteNum)_value).ToString(_point));
        }

        [Fact]
        public void Infinite_LongTextAndLetterAfterZ()
        {
            EngineLoop.Reset();
            Assert.Equal("1,234,567", ((InfiniteNum)1234567).ToStringLong(0));
            InfiniteNum value = 1;
            for (int i = 0; i < 27; i++) value = value + value + value + value + value + value + value + value + value + value;
            // 10^27 is the 9th thousand group, I; 10^81 would be group 27, AA.
            Assert.Equal("1I", value.ToString(0));
            for (int i = 0; i < 54; i++) value = value + value + value + value + value + value + value + value + value + value;
            Assert.Equal("1AA", value.ToString(0));
        }

        [Theory]
        [InlineData("12,345", 5012345)]
        [InlineData("1,234,567", 7001234)]
        public void Vast_EventLogValuePacksDigitsLeadingAndNextGroup(string _str, int _expected)
        {
            EngineLoop.Reset();
            Assert.Equal(_expected, _str.ToVast(true).GetEventLogValue());
        }

        [Theory]
        [InlineData(1.25f, DisplayType.Float, 1, "1.3")]
        [InlineData(0.255f, DisplayType.Percent, 1, "25.5%")]
        [InlineData(-12345.6f, DisplayType.Integer, 0, "-12,345")]
        [InlineData(0.35f, DisplayType.TenMultipleFloat, 1, "3.5")]
        public void DisplayData_Text(float _value, DisplayType _type, int _point, string _expected)
        {
            EngineLoop.Reset();
            Assert.Equal(_expected, new DisplayData(_value, _type, _point).ToString_Func());
        }

        [Theory]
        [InlineData(false, true, new[] { 1, 2, 0, 1 })]
        [InlineData(true, true, new[] { 2, 1, 0, 2 })]
        [InlineData(false, false, new[] { 1, 2, 2, 2 })]
        public void CirculateQueue_StepsAndWraps(bool _isReverse, bool _isCirculate, int[] _expectedIDs)
        {
            EngineLoop.Reset();
            var queue = new CirculateQueue<string>();
            // The item array is set through its field by name.
            SceneBuilder.SetField_Func(queue, "itemArr", new[] { "a", "b", "c" });
            Assert.Equal("a", queue.GetCurrentItem);
            foreach (int expectedID in _expectedIDs)
            {
                string item = queue.Dequeue_Func(_isReverse, _isCirculate);
                Assert.Equal(expectedID, queue.GetCirculateID);
                Assert.Equal(new[] { "a", "b", "c" }[expectedID], item);
            }
        }

        [Theory]
        [InlineData(CompareType.More, 5f, false)]
        [InlineData(CompareType.More, 6f, true)]
        [InlineData(CompareType.Above, 5f, true)]
        [InlineData(CompareType.Less, 4f, true)]
        [InlineData(CompareType.Below, 6f, false)]
        [InlineData(CompareType.Equal, 5f, true)]
        [InlineData(CompareType.Unequal, 5f, false)]
        [InlineData(CompareType.None, 5f, false)]
        public void CompareData_ChecksValueAgainstStandard(CompareType _type, float _value, bool _expected)
        {
            EngineLoop.Reset();
            // Every value here is whole, so the int cast loses nothing.
            Assert.Equal(_expected, new CompareDataInt(5, _type).IsCompare_Func((int)_value));
            Assert.Equal(_expected, Extention_C.IsCompare_Func(5f, _type, _value));
        }

        [Fact]
        public void LayerMask_BitsOfTheDragLayers()
        {
            EngineLoop.Reset();
            int bits = LayerMask_C.GetBitLayer_Func(new[] { (int)ULAYERS.SELECT_MASK, (int)ULAYERS.CHARACTER_PEEK, (int)ULAYERS.BG });
            // SELECT_MASK, CHARACTER_PEEK and BG must stay on layers 8, 9 and 10 for these bits.
            Assert.Equal((1 << 8) | (1 << 9) | (1 << 10), bits);
            // 4096 is bit 12, outside the three drag layers.
            Assert.True(LayerMask_C.IsContain_Func(bits | 4096, 4096));
            Assert.False(LayerMask_C.IsContain_Func(bits, 4096));
            // Prop_Script clears an obstacle's exclusions unless they already are 0: 0 is never contained.
            Assert.False(LayerMask_C.IsContain_Func(bits, 0));
        }

        // ---------- tables ----------
        [Fact]
        public void DataGroup_LooksUpRowsByKey()
        {
            EngineLoop.Reset();
            var table = ScriptableObject.CreateInstance<DB_EventLogDataGroup>();
            var rowA = new EventLogData { Key = "A", isEnabled = true };
            var rowRepeat = new EventLogData { Key = "A" };
            var rowBlank = new EventLogData { Key = " " };
            SceneBuilder.SetField_Func(table, "dataArr", new[] { rowA, rowRepeat, rowBlank });
            // Lookups fail until Init_Func builds the key index.
            Assert.False(table.TryGetData_Func("A", out _));

            table.Init_Func();

            Assert.True(table.TryGetData_Func("A", out EventLogData found));
            // The first row with a key wins; the later repeat is not returned.
            Assert.Same(rowA, found);
            // A blank key is never indexed.
            Assert.False(table.TryGetData_Func(" ", out _));
            Assert.False(table.TryGetData_Func("Missing", out EventLogData missing));
            Assert.Null(missing);
            // The event log table adds its trace rows, switched off, to every lookup path.
            Assert.True(table.TryGetData_Func("EventLog_Interaction_Prop_Drop", out EventLogData added));
            Assert.False(added.isEnabled);
            Assert.Equal(5, table.GetDataNum);
        }

        // ---------- dynamic data ----------
        [Fact]
        public void DynamicData_TypedValuesAndPool()
        {
            EngineLoop.Reset();
            DynamicData data = DynamicData.Get("first");
            data.SetValue_Func(5, "count");
            data.SetValue_Func("text", "name");
            data.SetValue_Func((InfiniteNum)7, "big");
            // Setting the same key again replaces the value: count becomes 9.
            data.SetValue_Func(9, "count");

            Assert.Equal(9, data.GetValue_Func<int>("count"));
            Assert.Equal("text", data.GetValue_Func<string>("name"));
            // A key holding another type gives the supplied default.
            Assert.Equal(-1, data.GetValue_Func<int>("name", -1));
            Assert.True(data.GetValue_Func<InfiniteNum>("big") <= 7);
            Assert.True(data.TryGetValue(0, out DynamicValueInt firstInt));
            Assert.Equal(5, firstInt.value);
            Assert.False(data.TryGetValue(1, out DynamicValueInt _));

            // Despawning returns the instance to the pool; the next Get reuses it under the new
            // key with no old values.
            data.Despawn_Func();
            DynamicData again = DynamicData.Get("second");
            Assert.Same(data, again);
            Assert.Equal("second", again.dataKey);
            Assert.False(again.HasValue_Func("count"));
            again.SetValue_Func(1, "x");
            Assert.Equal(1, again.GetValue_Func<int>("x"));
        }

        // ---------- time ----------
        static TimeSystem_Manager MakeClock_Func()
        {
            var clock = new GameObject("Clock").AddComponent<TimeSystem_Manager>();
            // The clock must be initialised before DateTimeTick reads the current time.
            clock.Init_Func(clock);
            return clock;
        }

        [Fact]
        public void DateTimeTick_ExpiryAndDayPassedFollowTheClock()
        {
            EngineLoop.Reset();
            MakeClock_Func();
            DateTimeTick past = DateTime.Now.AddMinutes(-1);
            DateTimeTick future = DateTime.Now.AddMinutes(1);
            Assert.True(past.IsExpired);
            Assert.False(past.IsRemain);
            Assert.True(future.IsRemain);
            // A default tick counts as unset, not as expired.
            Assert.False(default(DateTimeTick).IsExpired);

            DateTimeTick start = new DateTime(2024, 1, 1, 23, 0, 0);
            // With true, crossing midnight counts as a day: 23:00 to 00:00 passes, 23:59 does not.
            Assert.False(start.IsDayPassed_Func(1, true, new DateTime(2024, 1, 1, 23, 59, 0)));
            Assert.True(start.IsDayPassed_Func(1, true, new DateTime(2024, 1, 2, 0, 0, 0)));
            // With false, a full 24 h is needed: 23:00 to 22:00 next day is only 23 h.
            Assert.False(start.IsDayPassed_Func(1, false, new DateTime(2024, 1, 2, 22, 0, 0)));
            Assert.True(start.IsTargetDayPassed_Func(new DateTime(2024, 1, 2, 0, 1, 0)));
            Assert.False(start.IsTargetDayPassed_Func(new DateTime(2024, 1, 1, 23, 30, 0)));
            // With no target the clock's now is used: 2024 is long past.
            Assert.True(start.IsDayPassed_Func(1));
        }

        [Theory]
        [InlineData(200, true, 0.5f)]
        [InlineData(400, true, 1f)]
        [InlineData(400, false, 1.5f)]
        [InlineData(50, true, 0f)]
        public void DateTimeTick_PassPercent(long _now, bool _isClamp, float _expected)
        {
            EngineLoop.Reset();
            DateTimeTick start = 100L;
            Assert.Equal(_expected, start.GetPassPer_Func(300L, _now, _isClamp), 4);
        }

        [Fact]
        public void Random_EdgesOfChance()
        {
            EngineLoop.Reset();
            // Repeated runs so that random outcomes still hold at the edges.
            for (int i = 0; i < 200; i++)
            {
                Assert.False(Random_C.CheckPercent_Func(100, 0));
                Assert.True(Random_C.CheckPercent_Func(100, 100));
                Assert.False(Random_C.IsRandom_Func(0f));
                Assert.True(Random_C.IsRandom_Func(1f));
                int value = Random_C.Random_Func(0, 3);
                // The upper bound 3 is exclusive.
                Assert.InRange(value, 0, 2);
            }
        }
    }
}
