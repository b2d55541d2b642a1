// Stand-in for Unity's legacy Animation (plays clips by name; a clip plays until its length has passed (back to 0
// at a negative speed); time advances on the frame loop and the clip's events are sent to the object as their time
// passes; nothing is animated).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        /// <summary>The clips besides the default one, as the inspector's list holds them (kept by Instantiate).</summary>
        [SerializeField] private List<AnimationClip> clipList = new List<AnimationClip>();
        private readonly List<AnimationState> stateList = new List<AnimationState>();

        static Animation()
        {
            EngineLoop.FrameUpdate += Advance_Func;
        }

        public AnimationState this[string _name] => FindState_Func(_name);

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState _state in GetStates_Func())
                {
                    if (_state.enabled) return true;
                }
                return false;
            }
        }

        public bool IsPlaying(string _name)
        {
            AnimationState _state = FindState_Func(_name);
            return _state != null && _state.enabled;
        }

        public bool Play() => clip != null && Play(clip.name);

        /// <summary>Plays the named clip (from the start unless it is already playing) and stops the others.</summary>
        public bool Play(string _name)
        {
            AnimationState _target = FindState_Func(_name);
            if (_target == null) return false;
            foreach (AnimationState _state in GetStates_Func())
            {
                if (_state != _target) Stop_Func(_state);
            }
            _target.enabled = true;
            _target.weight = 1f;
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState _state in GetStates_Func()) Stop_Func(_state);
        }

        public void Rewind()
        {
            foreach (AnimationState _state in GetStates_Func()) _state.time = 0f;
        }

        /// <summary>Nothing is animated, so there is nothing to apply.</summary>
        public void Sample() { }

        public AnimationClip GetClip(string _name) => FindState_Func(_name)?.clip;

        public void AddClip(AnimationClip _clip, string _newName)
        {
            GetStates_Func().RemoveAll(s => s.name == _newName);
            stateList.Add(new AnimationState { clip = _clip, name = _newName });
            clipList.Add(_clip);
        }

        public IEnumerator GetEnumerator() => GetStates_Func().ToArray().GetEnumerator();

        static void Stop_Func(AnimationState _state)
        {
            _state.enabled = false;
            _state.time = 0f;
            _state.weight = 0f;
        }

        AnimationState FindState_Func(string _name)
        {
            foreach (AnimationState _state in GetStates_Func())
            {
                if (_state.name == _name) return _state;
            }
            return null;
        }

        /// <summary>A state for the default clip and each listed clip.</summary>
        List<AnimationState> GetStates_Func()
        {
            if (clip != null && !stateList.Exists(s => s.clip == clip))
            {
                stateList.Insert(0, new AnimationState { clip = clip, name = clip.name });
            }
            foreach (AnimationClip _listed in clipList)
            {
                if (_listed != null && !stateList.Exists(s => s.clip == _listed)) stateList.Add(new AnimationState { clip = _listed, name = _listed.name });
            }
            return stateList;
        }

        static void Advance_Func()
        {
            foreach (Component _comp in EngineLoop.AllComponents)
            {
                if (!(_comp is Animation _anim) || !_anim.isActiveAndEnabled) continue;
                foreach (AnimationState _state in _anim.GetStates_Func().ToArray())
                {
                    if (_state.enabled) _anim.AdvanceState_Func(_state, Time.deltaTime);
                }
            }
        }

        void AdvanceState_Func(AnimationState _state, float _deltaTime)
        {
            float _from = _state.time;
            float _to = _from + _deltaTime * _state.speed;
            float _end = _state.speed >= 0f ? _state.length : 0f;
            bool _isDone = _state.speed >= 0f ? _to >= _end : _to <= 0f;
            SendEvents_Func(_state.clip, _from, _isDone ? _end : _to);
            if (_isDone) Stop_Func(_state);
            else _state.time = _to;
        }

        /// <summary>Events whose time lies in (from, to] going forward (an event at 0 on the first step) or [to, from) going back.</summary>
        void SendEvents_Func(AnimationClip _clip, float _from, float _to)
        {
            if (_clip == null || _from == _to) return;
            foreach (AnimationEvent _evt in _clip.events)
            {
                bool _isPassed = _to > _from ? (_evt.time > _from || _from == 0f && _evt.time == 0f) && _evt.time <= _to : _evt.time >= _to && _evt.time < _from;
                if (_isPassed) MessageSender.Send_Func(gameObject, _evt.functionName, _evt);
            }
        }
    }
}
