// Stand-in part: sends an engine message by name to every MonoBehaviour of an active object, as Unity does for
// physics and animation events (disabled behaviours included).
using System.Reflection;

namespace UnityEngine
{
    internal static class MessageSender
    {
        /// <summary>An AnimationEvent argument hands on the parameter the method takes.</summary>
        internal static void Send_Func(GameObject _go, string _method, object _arg)
        {
            if (_go == null || !_go.activeInHierarchy || string.IsNullOrEmpty(_method)) return;
            foreach (MonoBehaviour _mono in _go.GetComponents<MonoBehaviour>())
            {
                if (_mono == null) continue;
                MethodInfo _info = MonoBehaviour.MessageTable.Find(_mono.GetType(), _method, 1);
                if (_info == null) continue;
                ParameterInfo[] _paramArr = _info.GetParameters();
                object _value = _paramArr.Length == 0 ? null : GetArg_Func(_paramArr[0].ParameterType, _arg);
                _mono.Send(_info, _value);
            }
        }

        static object GetArg_Func(System.Type _type, object _arg)
        {
            if (!(_arg is AnimationEvent _evt) || _type == typeof(AnimationEvent)) return _arg;
            if (_type == typeof(string)) return _evt.stringParameter;
            if (_type == typeof(int)) return _evt.intParameter;
            if (_type == typeof(float)) return _evt.floatParameter;
            return _evt.objectReferenceParameter;
        }
    }
}
