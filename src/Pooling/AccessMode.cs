namespace Pooling
{
    /// <summary>
    /// LIFO: the last item released is the first acquired.
    /// </summary>
    public enum AccessMode
    {
        LIFO
    }
}
