/*
 * A grid tile whose level, _type1, goes up by one on each merge. After each merge it rebuilds its
 * view and requests a combine tutorial at end of turn. From level 6 upward, the hook that
 * subclasses override runs first.
 */
using UnityEngine;

/// <summary>
/// Upgradable tile with progression.
/// </summary>
public class ProgressTile : GridTile
{
    public ProgressTile(Grid grid, int r, int c) : base(grid, r, c)
    {
    }

    public override void Merge(GridTile tile, bool IsNightAttack)
    {
        mergedInTurn = true;
        ++_type1;

        if (_type1 >= 6)
        {
            UnkownItemAction();
        }

        CreateViewHierarchy();

        TutoManager.instance.RequestShowTutoEndOfTurn(TutoType.Combine, this, Vector2.zero, null);
    }

    protected int MergeValue()
    {
        return MergeValue(_type1);
    }

    /// <summary>
    /// Doubles 2 type times, so the result is 2^(type+1): type 0 gives 2 and type 3 gives 16. A
    /// negative type gives 2.
    /// </summary>
    public static int MergeValue(int type)
    {
        int val = 2;

        for (int i = 0; i < type; ++i)
        {
            val *= 2;
        }

        return val;
    }

    public static int TypeFromMergeValue(int val)
    {
        if(val == 0) return -1;
        if(val == 1) return 0;

        return Mathf.FloorToInt(Mathf.Log(val - 1) / Mathf.Log(2));
    }

    protected virtual void UnkownItemAction()
    {
    }
}
