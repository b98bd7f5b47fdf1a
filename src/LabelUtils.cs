using UnityEngine;

public static class LabelUtils
{
    /// <summary>
    /// The label gets maxScale, or less if it would then be wider than maxWidth.
    /// </summary>
    public static void ScaleMaxWidth(FLabel label, float maxScale, float maxWidth)
    {
        label.scale = Mathf.Min(maxScale, maxWidth / label.textRect.width);
    }
}
