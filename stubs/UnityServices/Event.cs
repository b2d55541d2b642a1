// Stand-in for Unity Services Analytics' custom event: a name and its parameters, kept in memory.
using System.Collections.Generic;

namespace Unity.Services.Analytics
{
    public abstract class Event
    {
        public string Name { get; }

        public Dictionary<string, object> Parameters { get; } = new Dictionary<string, object>();

        protected Event(string _name)
        {
            Name = _name;
        }

        protected void SetParameter(string _name, string _value) => Parameters[_name] = _value;

        protected void SetParameter(string _name, bool _value) => Parameters[_name] = _value;

        protected void SetParameter(string _name, int _value) => Parameters[_name] = _value;

        protected void SetParameter(string _name, long _value) => Parameters[_name] = _value;

        protected void SetParameter(string _name, float _value) => Parameters[_name] = _value;

        protected void SetParameter(string _name, double _value) => Parameters[_name] = _value;
    }
}
