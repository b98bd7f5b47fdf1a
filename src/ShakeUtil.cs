using UnityEngine;

/// <summary>
/// Shakes a node around its position, the amplitude dying out over the duration. The node is put
/// back where it was when the shake ends or is cancelled; a new shake cancels the running one.
/// </summary>
public static class ShakeUtil
{
    private static CenteredMotions _shakes = new CenteredMotions();

    public static void Cancel(FNode node)
    {
        _shakes.Cancel(node);
    }

    public static void Go(FNode node, float duration, float amplitude)
    {
        _shakes.Go(node, duration, (float time, float damping) =>
        {
            float shown = amplitude * damping;
            return new Vector2(RXRandom.Range(-shown, shown), RXRandom.Range(-shown, shown));
        });
    }
}
