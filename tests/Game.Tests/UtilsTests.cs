// Tests of the pure utilities: EvalUtils' expressions and WTUtils' circle and polygon geometry.
namespace Game.Tests;

using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

public class UtilsTests
{
    [Fact]
    public void EvalUtilsFoldsLeftToRightAndComparesAfterAParenthesis()
    {
        // Folding left to right gives (5-2)+1 = 4, while grouping from the right would give
        // 5-(2+1) = 2.
        Assert.Equal(4, EvalUtils.Evaluate("5-2+1"));
        // A true comparison comes back as 1.
        Assert.Equal(1, EvalUtils.Evaluate("(1+2)<=3"));
    }

    [Fact]
    public void WTUtilsFindsACircleInsideWhoseCentreIsLevelWithAVertex()
    {
        Vector2[] diamond = { new Vector2(0f, 0f), new Vector2(5f, -5f), new Vector2(10f, 0f), new Vector2(5f, 5f) };
        Assert.True(WTUtils.IntersectCirclePolygon(new Vector2(5f, 0f), 1f, diamond));
        // The centre at x=15 lies 5 past the vertex at x=10, beyond the radius of 1.
        Assert.False(WTUtils.IntersectCirclePolygon(new Vector2(15f, 0f), 1f, diamond));
    }
}
