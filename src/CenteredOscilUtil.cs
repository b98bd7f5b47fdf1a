using UnityEngine;

/// <summary>
/// Swings a node around its position on each axis with its own amplitude and period, damped to
/// nothing over the duration. The node is put back when it ends or is cancelled.
/// </summary>
public static class CenteredOscilUtil
{
    private static CenteredMotions _oscils = new CenteredMotions();

    public static void Cancel(FNode node)
    {
        _oscils.Cancel(node);
    }

    public static void Go(FNode node, float duration, float ampX, float periodX, float ampY, float periodY)
    {
        _oscils.Go(node, duration, (float time, float damping) => new Vector2(
            ampX * damping * Mathf.Sin(time * 2f * Mathf.PI / periodX),
            ampY * damping * Mathf.Sin(time * 2f * Mathf.PI / periodY)));
    }
}
