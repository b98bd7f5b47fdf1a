using System;
using System.Collections.Generic;

namespace Pooling
{
    /// <summary>
    /// Hands out released items first, the last released first, else a new one from the factory,
    /// which gets the pool so that an item can release itself. At most size items are kept.
    /// </summary>
    public class Pool<T>
    {
        private int _size;
        private Func<Pool<T>, T> _factory;
        private Stack<T> _items = new Stack<T>();

        public Pool(int size, Func<Pool<T>, T> factory, LoadingMode loadingMode, AccessMode accessMode)
        {
            _size = size;
            _factory = factory;
        }

        public T Acquire()
        {
            if (_items.Count > 0)
            {
                return _items.Pop();
            }
            return _factory(this);
        }

        public void Release(T item)
        {
            if (_items.Count < _size)
            {
                _items.Push(item);
            }
        }
    }
}
