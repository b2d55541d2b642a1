using Evmeno.SDK.EventLog;
using UnityEngine;
using Unity.Services.Analytics;

namespace Evmeno.SDK.EventLog
{
    /// <summary>
    /// Exposes the protected SetParameter overloads through public wrappers so the manager can fill
    /// parameters per value type.
    /// </summary>
    public class TrackingLogEvt : Unity.Services.Analytics.Event
    {
        public TrackingLogEvt(string _eventName) : base(_eventName)
        {

        }

        /// <summary>
        /// Set a parameter of type string
        /// </summary>
        public void SetParameter_Func(string _name, string _value) => SetParameter(_name, _value);

        /// <summary>
        /// Set a parameter of type bool
        /// </summary>
        public void SetParameter_Func(string _name, bool _value) => SetParameter(_name, _value);

        /// <summary>
        /// Set a parameter of type int
        /// </summary>
        public void SetParameter_Func(string _name, int _value) => SetParameter(_name, _value);

        /// <summary>
        /// Set a parameter of type long
        /// </summary>
        public void SetParameter_Func(string _name, long _value) => SetParameter(_name, _value);

        /// <summary>
        /// Set a parameter of type float
        /// </summary>
        public void SetParameter_Func(string _name, float _value) => SetParameter(_name, _value);

        /// <summary>
        /// Set a parameter of type double
        /// </summary>
        public void SetParameter_Func(string _name, double _value) => SetParameter(_name, _value);
    }
}
