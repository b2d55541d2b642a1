using System.Collections.Generic;

namespace Evmeno.Observer
{
    /// <summary>
    /// A list of subscribed delegates; the Observer_Action classes do the notifying.
    /// </summary>
    public class Observer_Manager<TDel>
    {
        protected List<TDel> subscriberList = new List<TDel>();

        public bool IsAnySubscriber => 0 < subscriberList.Count;

        public void Subscribe_Func(TDel _del) => subscriberList.Add(_del);

        public void Unsubscribe_Func(TDel _del) => subscriberList.Remove(_del);

        public void UnsubscribeAll_Func() => subscriberList.Clear();
    }
}
