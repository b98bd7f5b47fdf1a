using UnityEngine;

/// <summary>
/// Tween callbacks shared by the effects. RemoveFromContainer is handed to onComplete and takes the
/// tween's target node off its container once the tween ends.
/// </summary>
public sealed class FxHelper
{
    private static readonly FxHelper instance = new FxHelper();

    private FxHelper()
    {
    }

    public static FxHelper Instance
    {
        get { return instance; }
    }

    public void RemoveFromContainer(AbstractGoTween tween)
    {
        ((FNode)((GoTween)tween).target).RemoveFromContainer();
    }
}
