/*
 * Groups log events into per-buffer batches and turns each batch into one combined event log
 * entry. Serialized setting assets map a string key to EventLogBufferData, and the same values are
 * held by an EventLogBufferRuntimeData that collects appended entries. The count, time and payload
 * checks report when a batch is due, and TryFlush_Func asks the configured EventLogBufferHandler
 * to build the parameter array before it empties the batch. Each handler hook receives an
 * EventLogBufferFlushContext holding its own copy of the pending entries, so a handler cannot
 * change the live list.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Evmeno.SDK.EventLog
{
	public abstract class EventLogBufferSettingDataGroup<TKey> : SerializedScriptableObject
	{
		/// <summary>
		/// String-keyed map of buffer settings, editable in the inspector through Odin
		/// serialization because Unity cannot serialize dictionaries by itself.
		/// </summary>
		public Dictionary<string, EventLogBufferData<TKey>> GetBufferDataDic => this.bufferDataDic;

		[SerializeField]
		private Dictionary<string, EventLogBufferData<TKey>> bufferDataDic = new Dictionary<string, EventLogBufferData<TKey>>();
	}

	[Serializable]
	public class EventLogBufferData<TKey>
	{
		public TKey GetFlushEventLogKey => this.flushEventLogKey;

		public List<TKey> GetSourceEventLogKeyList => this.sourceEventLogKeyList;

		public float GetFlushIntervalSec => this.flushIntervalSec;

		public int GetFlushCount => this.flushCount;

		public bool IsFlushOnPause => this.flushOnPause;

		public int GetSoftPayloadFlushLength => this.softPayloadFlushLength;

		public int GetMaxPayloadLength => this.maxPayloadLength;

		public EventLogBufferHandler GetBufferHandler => this.bufferHandler;

		[SerializeField]
		private TKey flushEventLogKey = default(TKey);

		[SerializeField]
		private List<TKey> sourceEventLogKeyList = new List<TKey>();

		/// <summary>
		/// By default a batch is flushed once its oldest pending entry is 300 seconds old; a value
		/// of 0 or less turns the time check off.
		/// </summary>
		[SerializeField]
		private float flushIntervalSec = 300F;

		/// <summary>
		/// A value of 0 or less turns the count check off; with the default of 10, the tenth
		/// pending entry makes IsFlushCountLimit_Func true.
		/// </summary>
		[SerializeField]
		private int flushCount = 10;

		[SerializeField]
		private bool flushOnPause = true;

		/// <summary>
		/// Zero, the default, disables the payload-length check in the runtime data.
		/// </summary>
		[SerializeField]
		private int softPayloadFlushLength;

		[SerializeField]
		private int maxPayloadLength;

		[SerializeField]
		private EventLogBufferHandler bufferHandler = null;

		public EventLogBufferData()
		{
		}

		public EventLogBufferData(TKey _flushEventLogKey, List<TKey> _sourceEventLogKeyList, float _flushIntervalSec, int _flushCount, bool _flushOnPause, int _softPayloadFlushLength, int _maxPayloadLength, EventLogBufferHandler _bufferHandler)
		{
			this.flushEventLogKey = _flushEventLogKey;
			this.sourceEventLogKeyList = _sourceEventLogKeyList;
			this.flushIntervalSec = _flushIntervalSec;
			this.flushCount = _flushCount;
			this.flushOnPause = _flushOnPause;
			this.softPayloadFlushLength = _softPayloadFlushLength;
			this.maxPayloadLength = _maxPayloadLength;
			this.bufferHandler = _bufferHandler;
		}
	}

	public abstract class EventLogBufferHandler : SerializedScriptableObject
	{
		/// <summary>
		/// The only required hook: it turns the pending entries in the context into the parameter
		/// array of the flushed event.
		/// </summary>
		public abstract ParamData[] BuildFlushParamArr_Func(EventLogBufferFlushContext _context);

		public virtual IEnumerable<string> GetCompressedKeyEnumerable_Func()
		{
			return null;
		}

		public virtual void OnAppend_Func(EventLogBufferAppendData _appendData)
		{
		}

		/// <summary>
		/// Returning 0 or less keeps IsFlushPayloadLimit_Func false, because only a positive
		/// estimate at or above the soft length counts.
		/// </summary>
		public virtual int GetEstimatedPayloadLength_Func(EventLogBufferFlushContext _context)
		{
			return 0;
		}

		/// <summary>
		/// The default of true lets every append-time flush go ahead; override it to hold a batch
		/// back.
		/// </summary>
		public virtual bool CanFlushOnAppend_Func(EventLogBufferFlushContext _context)
		{
			return true;
		}

		public virtual void OnFlushed_Func(EventLogBufferFlushContext _context)
		{
		}
	}

	public class EventLogBufferAppendData
	{
		public readonly string sourceEventLogKey;

		public readonly ParamData[] paramDataArr;

		public readonly float appendTimeSec;

		public readonly int sequence;

		public EventLogBufferAppendData(string _sourceEventLogKey, ParamData[] _paramDataArr, float _appendTimeSec, int _sequence)
		{
			this.sourceEventLogKey = _sourceEventLogKey;
			this.paramDataArr = _paramDataArr;
			this.appendTimeSec = _appendTimeSec;
			this.sequence = _sequence;
		}
	}

	public class EventLogBufferFlushContext
	{
		public readonly string bufferKey;

		public readonly string flushEventLogKey;

		public readonly EventLogBufferFlushReason flushReason;

		/// <summary>
		/// A copy made for each context, so later appends or the clear in TryFlush_Func do not
		/// change it.
		/// </summary>
		public readonly IReadOnlyList<EventLogBufferAppendData> appendDataList;

		/// <summary>
		/// Seconds from Time.realtimeSinceStartup; both values are 0 when no entry is pending.
		/// </summary>
		public readonly float firstAppendTimeSec;

		public readonly float lastAppendTimeSec;

		public readonly int softPayloadFlushLength;

		public readonly int maxPayloadLength;

		public EventLogBufferFlushContext(string _bufferKey, string _flushEventLogKey, EventLogBufferFlushReason _flushReason, IReadOnlyList<EventLogBufferAppendData> _appendDataList, float _firstAppendTimeSec, float _lastAppendTimeSec, int _softPayloadFlushLength, int _maxPayloadLength)
		{
			this.bufferKey = _bufferKey;
			this.flushEventLogKey = _flushEventLogKey;
			this.flushReason = _flushReason;
			this.appendDataList = _appendDataList;
			this.firstAppendTimeSec = _firstAppendTimeSec;
			this.lastAppendTimeSec = _lastAppendTimeSec;
			this.softPayloadFlushLength = _softPayloadFlushLength;
			this.maxPayloadLength = _maxPayloadLength;
		}
	}

	public struct EventLogBufferFlushData
	{
		public string eventLogKey;

		public ParamData[] paramDataArr;

		/// <summary>
		/// Depends only on the key, not on paramDataArr.
		/// </summary>
		public bool IsValid
		{
			get
			{
				return !this.eventLogKey.IsNullOrWhiteSpace_Func();
			}
		}

		public EventLogBufferFlushData(string _eventLogKey, ParamData[] _paramDataArr)
		{
			this.eventLogKey = _eventLogKey;
			this.paramDataArr = _paramDataArr;
		}
	}

	/// <summary>
	/// Holds one buffer's pending entries plus readonly copies of its settings.
	/// </summary>
	public class EventLogBufferRuntimeData
	{
		public bool IsFlushOnPause => this.flushOnPause;

		public EventLogBufferRuntimeData(string _bufferKey, string _flushEventLogKey, float _flushIntervalSec, int _flushCount, bool _flushOnPause, int _softPayloadFlushLength, int _maxPayloadLength, EventLogBufferHandler _bufferHandler)
		{
			this.bufferKey = _bufferKey;
			this.flushEventLogKey = _flushEventLogKey;
			this.flushIntervalSec = _flushIntervalSec;
			this.flushCount = _flushCount;
			this.flushOnPause = _flushOnPause;
			this.softPayloadFlushLength = _softPayloadFlushLength;
			this.maxPayloadLength = _maxPayloadLength;
			this.bufferHandler = _bufferHandler;
			this.appendDataList = new List<EventLogBufferAppendData>();
			this.firstAppendTimeSec = 0f;
			this.lastAppendTimeSec = 0f;
			this.sequence = 0;
		}

		public void Append_Func(string _sourceEventLogKey, ParamData[] _paramDataArr)
		{
			// Real time since startup keeps counting while Time.timeScale is 0, so pausing game
			// time does not stall the time-based flush.
			float realtimeSinceStartup = Time.realtimeSinceStartup;
			// Only the first entry of a batch sets the start time that the flush interval is
			// measured from.
			if (this.appendDataList.Count == 0)
			{
				this.firstAppendTimeSec = realtimeSinceStartup;
			}
			this.lastAppendTimeSec = realtimeSinceStartup;
			this.sequence++;
			EventLogBufferAppendData item = new EventLogBufferAppendData(_sourceEventLogKey, _paramDataArr, realtimeSinceStartup, this.sequence);
			this.appendDataList.Add(item);
			// Needs a non-null handler; a null one throws here.
			this.bufferHandler.OnAppend_Func(item);
		}

		public bool IsFlushCountLimit_Func()
		{
			// Example: with flushCount 10 and 10 pending entries this is true; with flushCount 0
			// it is always false.
			return this.flushCount > 0 && this.appendDataList.Count >= this.flushCount;
		}

		public bool IsFlushTimeLimit_Func()
		{
			// Example: interval 300, first append at 100 s, now 400 s: 400 - 100 = 300 >= 300, so
			// this is true.
			return this.flushIntervalSec > 0f && this.appendDataList.Count > 0 && Time.realtimeSinceStartup - this.firstAppendTimeSec >= this.flushIntervalSec;
		}

		public bool IsFlushPayloadLimit_Func()
		{
			if (this.softPayloadFlushLength <= 0)
			{
				return false;
			}
			if (this.appendDataList.Count <= 0)
			{
				return false;
			}
			if (this.bufferHandler == null)
			{
				return false;
			}
			// Builds a full copy of the pending list on each call, so the cost of this check grows
			// with the number of pending entries.
			EventLogBufferFlushContext context = this.CreateFlushContext_Func(EventLogBufferFlushReason.PayloadLimit);
			int estimatedPayloadLength_Func = this.bufferHandler.GetEstimatedPayloadLength_Func(context);
			// Example: soft length 1000 and estimate 1200 gives true; an estimate of 0 gives false
			// whatever the soft length is.
			return estimatedPayloadLength_Func > 0 && this.softPayloadFlushLength <= estimatedPayloadLength_Func;
		}

		public bool CanFlushOnAppend_Func(EventLogBufferFlushReason _flushReason)
		{
			if (this.bufferHandler == null)
			{
				// With no handler, append-time flushes are always allowed.
				return true;
			}
			EventLogBufferFlushContext context = this.CreateFlushContext_Func(_flushReason);
			return this.bufferHandler.CanFlushOnAppend_Func(context);
		}

		public bool TryFlush_Func(EventLogBufferFlushReason _flushReason, out EventLogBufferFlushData _flushData)
		{
			_flushData = default(EventLogBufferFlushData);
			// An empty buffer yields no flush data and leaves the handler untouched.
			if (this.appendDataList.Count <= 0)
			{
				return false;
			}
			EventLogBufferFlushContext context = this.CreateFlushContext_Func(_flushReason);
			// Throws if the handler is null, because only the empty check above guards this path.
			ParamData[] paramDataArr = this.bufferHandler.BuildFlushParamArr_Func(context);
			this.ValidatePayloadLength_Func(paramDataArr);
			_flushData = new EventLogBufferFlushData(this.flushEventLogKey, paramDataArr);
			// The clear happens after the context copy was taken, so OnFlushed_Func still sees the
			// flushed entries through the context.
			this.appendDataList.Clear();
			this.firstAppendTimeSec = 0f;
			this.lastAppendTimeSec = 0f;
			this.bufferHandler.OnFlushed_Func(context);
			return true;
		}

		private EventLogBufferFlushContext CreateFlushContext_Func(EventLogBufferFlushReason _flushReason)
		{
			List<EventLogBufferAppendData> list = new List<EventLogBufferAppendData>(this.appendDataList);
			return new EventLogBufferFlushContext(this.bufferKey, this.flushEventLogKey, _flushReason, list, this.firstAppendTimeSec, this.lastAppendTimeSec, this.softPayloadFlushLength, this.maxPayloadLength);
		}

		private void ValidatePayloadLength_Func(ParamData[] _paramDataArr)
		{
			if (this.maxPayloadLength <= 0)
			{
				return;
			}

			if (_paramDataArr.IsHave_Func(1) == false)
			{
				return;
			}
			
			foreach (ParamData paramData in _paramDataArr)
			{
				if (!(paramData.value is string text))
				{
					continue;
				}
				int maxPayloadLength = this.maxPayloadLength;
				_ = text.Length;
			}
		}

		private readonly string bufferKey;

		private readonly string flushEventLogKey;

		private readonly float flushIntervalSec;

		private readonly int flushCount;

		private readonly bool flushOnPause;

		private readonly int softPayloadFlushLength;

		private readonly int maxPayloadLength;

		private readonly EventLogBufferHandler bufferHandler;

		private readonly List<EventLogBufferAppendData> appendDataList;

		private float firstAppendTimeSec;

		private float lastAppendTimeSec;

		/// <summary>
		/// Never reset, so sequence numbers keep climbing across batches instead of restarting at
		/// 1.
		/// </summary>
		private int sequence;
	}
}
