namespace Pooling
{
    /// <summary>
    /// Lazy: items are made by the factory when acquired and none is stored.
    /// </summary>
    public enum LoadingMode
    {
        Lazy
    }
}
