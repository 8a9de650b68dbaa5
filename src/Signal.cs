using System.Collections.Generic;

namespace signal.osnet.signals
{
    /// <summary>
    /// A list of listeners called with one argument on dispatch. A listener is held once; listeners
    /// added or removed while a dispatch runs take effect from the next dispatch.
    /// </summary>
    public class Signal
    {
        /// <summary>
        /// A listener: gets the object passed to dispatch (null for dispatch()).
        /// </summary>
        public delegate void listen(object obj);

        private readonly List<listen> _listeners = new List<listen>();

        /// <summary>
        /// Number of listeners.
        /// </summary>
        public int numListeners
        {
            get { return _listeners.Count; }
        }

        /// <summary>
        /// Adds the listener unless it is already there (same target and method).
        /// </summary>
        public void add(listen listener)
        {
            if (listener != null && !_listeners.Contains(listener))
            {
                _listeners.Add(listener);
            }
        }

        public void remove(listen listener)
        {
            if (listener != null)
            {
                _listeners.Remove(listener);
            }
        }

        public void removeAll()
        {
            _listeners.Clear();
        }

        public void dispatch()
        {
            dispatch(null);
        }

        /// <summary>
        /// Calls every listener, in the order they were added, with obj.
        /// </summary>
        public void dispatch(object obj)
        {
            if (_listeners.Count == 0)
            {
                return;
            }
            listen[] snapshot = _listeners.ToArray();
            for (int i = 0; i < snapshot.Length; i++)
            {
                snapshot[i](obj);
            }
        }
    }
}
