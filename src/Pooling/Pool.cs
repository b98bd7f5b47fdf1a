using System;

namespace Pooling
{
    /// <summary>
    /// Hands out released items first, the last released first, else a new one from the factory,
    /// which gets the pool so that an item can release itself. At most size items are kept.
    /// </summary>
    public class Pool<T> where T : class
    {
        private Func<Pool<T>, T> _factory;
        private ObjectPool<T> _items;

        public Pool(int size, Func<Pool<T>, T> factory, LoadingMode loadingMode, AccessMode accessMode)
        {
            _items = new ObjectPool<T>(size);
            _factory = factory;
        }

        public T Acquire()
        {
            return _items.New() ?? _factory(this);
        }

        public void Release(T item)
        {
            _items.StoreAvailable(item);
        }
    }
}
