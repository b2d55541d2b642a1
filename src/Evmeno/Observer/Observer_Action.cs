/*
 * Calls every delegate in the inherited subscriberList, with variants that pass zero to four
 * arguments. Each Notify_Func walks the list from its last index down to zero. It returns true
 * when the list had at least one entry and false when it was empty, in which case nothing is
 * called.
 */
using System;
using UnityEngine;

namespace Evmeno.Observer
{
    public class Observer_Action : Observer_Manager<Action>
    {
        public bool Notify_Func()
        {
            if (0 < subscriberList.Count)
            {
                for (int ii = subscriberList.Count - 1; 0 <= ii; --ii)
                    subscriberList[ii]();
                // True only reports that the list was non-empty, not what any callback did.
                return true;
            }
            return false;
        }
    }

    public class Observer_Action<T> : Observer_Manager<Action<T>>
    {
        public bool Notify_Func(T _t)
        {
            if (0 < subscriberList.Count)
            {
                for (int ii = subscriberList.Count - 1; 0 <= ii; --ii)
                {
                    Action<T> _del;
                    // Unlike the other variants, this one fetches the delegate at ii through
                    // Evmeno_Library.TryGetItem_Func and calls _del only when that call returns
                    // true.
                    if (Evmeno_Library.TryGetItem_Func(subscriberList, ii, out _del))
                        _del(_t);
                }
                return true;
            }
            return false;
        }
    }

    public class Observer_Action<T1, T2> : Observer_Manager<Action<T1, T2>>
    {
        public bool Notify_Func(T1 _t1, T2 _t2)
        {
            if (0 < subscriberList.Count)
            {
                for (int ii = subscriberList.Count - 1; 0 <= ii; --ii)
                    subscriberList[ii](_t1, _t2);
                return true;
            }
            return false;
        }
    }

    public class Observer_Action<T1, T2, T3> : Observer_Manager<Action<T1, T2, T3>>
    {
        public bool Notify_Func(T1 _t1, T2 _t2, T3 _t3)
        {
            if (0 < subscriberList.Count)
            {
                for (int ii = subscriberList.Count - 1; 0 <= ii; --ii)
                    subscriberList[ii](_t1, _t2, _t3);
                return true;
            }
            return false;
        }
    }

    public class Observer_Action<T1, T2, T3, T4> : Observer_Manager<Action<T1, T2, T3, T4>>
    {
        public bool Notify_Func(T1 _t1, T2 _t2, T3 _t3, T4 _t4)
        {
            if (0 < subscriberList.Count)
            {
                for (int ii = subscriberList.Count - 1; 0 <= ii; --ii)
                    subscriberList[ii](_t1, _t2, _t3, _t4);
                return true;
            }
            return false;
        }
    }
}
