using System;
using UnityEngine;

namespace Evmeno.CatchInterface
{
    /// <summary>
    /// Lets the inspector hold an interface: it keeps the object (a component, or a GameObject with
    /// one) and hands it out as T.
    /// </summary>
    [Serializable]
    public class CatchInterface<T> where T : class
    {
        [SerializeField] private UnityEngine.Object catchObj;

        [NonSerialized] private T catchedT;

        public CatchInterface(T _t)
        {
            catchedT = _t;
            catchObj = _t as UnityEngine.Object;
        }

        /// <summary>
        /// Resolves the held object to T; an object that is not T (nor a GameObject with a T
        /// component) gives null.
        /// </summary>
        public void Init_Func()
        {
            if (catchObj == null) return;
            catchedT = catchObj as T;
            if (catchedT == null && catchObj is GameObject obj) catchedT = obj.GetComponent<T>();
        }

        public T Get
        {
            get
            {
                if (catchedT == null) Init_Func();
                return catchedT;
            }
        }
    }
}
