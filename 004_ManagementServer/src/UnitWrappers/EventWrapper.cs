/*
 * Routes event subscriptions through one combined delegate and raises the event so that listeners
 * see a wrapper object as the sender instead of the original object. Raise hands listeners
 * _wrapper when the sender is the very instance held in _original, the result of _ctor(wrapped)
 * for any other TOriginal sender, and any other sender unchanged. The two classes follow the same
 * logic, one for EventHandler<TEventArgs> and one for plain EventHandler.
 */
using System;

namespace UnitWrappers
{
    internal partial class EventWrapper<TOriginal, TWrapper, TEventArgs>
        where TOriginal : class
        where TWrapper : class
        where TEventArgs : EventArgs
    {
        private EventHandler<TEventArgs> _listeners;

        public void Add(EventHandler<TEventArgs> listener)
        {
            _listeners += listener;
        }

        /// <summary>
        /// Returns true when no listeners remain after the call, including when there were none to
        /// start with; a null listener removes nothing.
        /// </summary>
        public bool Remove(EventHandler<TEventArgs> listener)
        {
            if (_listeners == null)
                return true;

            if (listener != null)
                _listeners -= listener;

            return _listeners == null;
        }

        public void Raise(object sender, TEventArgs e)
        {
            // The delegate is copied to a local first, so a Remove on another thread between the
            // null check and the call cannot leave a null delegate to invoke.
            var listeners = _listeners;
            if (listeners != null)
            {
                var wrapped = sender as TOriginal;
                if (wrapped != null)
                {
                    // The sender check is by reference: the held original gives the existing
                    // wrapper, and any other TOriginal instance gets a new value from _ctor.
                    listeners(wrapped == _original ? _wrapper : _ctor(wrapped), e);
                }
                else
                {
                    listeners(sender, e);
                }
            }
        }

        private readonly TOriginal _original;
        private readonly TWrapper _wrapper;
    }

    internal partial class EventWrapper<TOriginal, TWrapper>
        where TOriginal : class
        where TWrapper : class
    {
        private EventHandler _listeners;

        public void Add(EventHandler listener)
        {
            _listeners += listener;
        }

        public bool Remove(EventHandler listener)
        {
            if (_listeners == null)
                return true;

            if (listener != null)
                _listeners -= listener;

            return _listeners == null;
        }

        /// <summary>
        /// Same sender substitution as the generic Raise, with plain EventArgs.
        /// </summary>
        public void Raise(object sender, EventArgs e)
        {
            var listeners = _listeners;
            if (listeners != null)
            {
                var wrapped = sender as TOriginal;
                if (wrapped != null)
                {
                    listeners(wrapped == _original ? _wrapper : _ctor(wrapped), e);
                }
                else
                {
                    listeners(sender, e);
                }
            }
        }

        private readonly TOriginal _original;
        private readonly TWrapper _wrapper;
    }
}
