// Stands in for GoKit (outside code): the settings of a GoTweenChain.
public class GoTweenCollectionConfig
{
    public int iterations = 1;
    public GoLoopType loopType;

    /// <summary>
    /// -1 repeats for ever.
    /// </summary>
    public GoTweenCollectionConfig setIterations(int iterations, GoLoopType loopType)
    {
        this.iterations = iterations;
        this.loopType = loopType;
        return this;
    }
}
