// Stands in for Futile's FStage (outside code), written from its callers in src/. Only the drawing
// is not rebuilt.
/// <summary>
/// The root container: always on the stage. Its own position and rotation move everything.
/// </summary>
public class FStage : FContainer
{
    public FStage()
    {
        _stage = this;
        _isOnStage = true;
    }

    /// <summary>
    /// Tells the renderer to rebuild its meshes; there is no renderer here.
    /// </summary>
    public void HandleFacetsChanged()
    {
    }

    /// <summary>
    /// Gives every node on the stage its depth in drawing order (see FNode.touchPriority).
    /// </summary>
    internal void UpdateDepths()
    {
        UpdateDepth(0);
    }
}
