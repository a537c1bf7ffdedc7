// Stand-in for Unity's events (UnityEngine.Events): UnityEvent with its listeners, as the scenes
// wire them. A listener of an event with an argument may take none, as a scene's call does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        protected List<Delegate> calls = new List<Delegate>();

        public void AddListener(UnityAction call) => calls.Add(call);

        protected void Invoke(Action<Delegate> call) => calls.ToList().ForEach(call);

        /// <summary>
        /// A copy whose listeners on objects inside a cloned hierarchy call the clone's counterparts.
        /// </summary>
        internal UnityEventBase CloneFor(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.calls = calls.Select(d => d.Target is Object target && map.TryGetValue(target, out Object counterpart)
                ? Delegate.CreateDelegate(d.GetType(), counterpart, d.Method) : d).ToList();
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void Invoke() => Invoke(call => ((UnityAction)call)());
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => calls.Add(call);

        public void Invoke(T0 arg0) => Invoke(call =>
        {
            if (call is UnityAction<T0> action)
                action(arg0);
            else
                ((UnityAction)call)();
        });
    }
}
