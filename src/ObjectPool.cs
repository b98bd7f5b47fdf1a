using System.Collections.Generic;

/// <summary>
/// Keeps up to maxSize stored objects for reuse. New gives null when none is stored.
/// </summary>
public class ObjectPool<T> where T : class
{
    protected Stack<T> _available = new Stack<T>();
    protected int _maxSize;

    public ObjectPool(int maxSize)
    {
        _maxSize = maxSize;
    }

    public T New()
    {
        if (_available.Count > 0)
        {
            return _available.Pop();
        }
        return null;
    }

    public void StoreAvailable(T item)
    {
        if (_available.Count < _maxSize)
        {
            _available.Push(item);
        }
    }
}
