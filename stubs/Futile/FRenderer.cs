// Stands in for Futile's renderer (outside code), which is not rebuilt: instead of drawing a frame
// it describes it as text.
using System.Globalization;
using System.Text;
using UnityEngine;

public static class FRenderer
{
    /// <summary>
    /// One line per node that would be drawn, in drawing order (top-most last): nodes inside a
    /// visible chain with an alpha above 0, containers left out. A line is the node's kind, its
    /// element name, label text (line breaks as \n) or particle count in quotes, and its stage
    /// position (points, (0,0) at the stage origin, y up), e.g.
    /// FSprite "Futile_White" at (0.0, -12.5).
    /// </summary>
    public static string DescribeFrame()
    {
        StringBuilder builder = new StringBuilder();
        Describe(Futile.stage, builder);
        return builder.ToString();
    }

    private static void Describe(FNode node, StringBuilder builder)
    {
        if (!node.isVisible || node.alpha <= 0f)
        {
            return;
        }
        FContainer container = node as FContainer;
        if (container != null)
        {
            for (int i = 0; i < container.GetChildCount(); i++)
            {
                Describe(container.GetChildAt(i), builder);
            }
            return;
        }
        string name;
        if (node is FLabel)
        {
            name = ((FLabel)node).text.Replace("\n", "\\n");
        }
        else if (node is FFacetElementNode)
        {
            name = ((FFacetElementNode)node).element.name;
        }
        else if (node is FParticleSystem)
        {
            name = ((FParticleSystem)node).particleCount + " particles";
        }
        else
        {
            name = string.Empty;
        }
        Vector2 position = node.LocalToGlobal(Vector2.zero);
        builder.Append(node.GetType().Name).Append(" \"").Append(name).Append("\" at (")
            .Append(Format(position.x)).Append(", ").Append(Format(position.y)).Append(")\n");
    }

    /// <summary>
    /// One decimal, never "-0.0".
    /// </summary>
    private static string Format(float value)
    {
        return (System.Math.Round(value, 1) + 0.0).ToString("0.0", CultureInfo.InvariantCulture);
    }
}
