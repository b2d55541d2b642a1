// Stand-in for Unity's Animator (remembers the state played and the parameters set; nothing is animated).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, int> intDic = new Dictionary<string, int>();
        private string currentStateName;

        public void Play(string _stateName) => currentStateName = _stateName;

        public void SetInteger(string _name, int _value) => intDic[_name] = _value;

    }
}
