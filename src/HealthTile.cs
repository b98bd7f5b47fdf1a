/*
 * Health tiles show a food sprite, background and a progress overlay labelled with their merge
 * value. When one merges onto a character it plays a sound and heals it by MergeValue. It also
 * raises the character's max life when the tile's level is non-negative and the character's type1
 * is below 19.
 */
using UnityEngine;

public class HealthTile : ProgressTile
{
    /// <summary>
    /// Tiles whose _type1 is at least this value count as level 0 or higher for the max-life bonus.
    /// </summary>
    public static int MIN_TYPE_MAX_LIFE_IMPROVE = 4;

    public HealthTile(Grid grid, int r, int c) : base(grid, r, c)
    {
        _type0 = TileType.Health;
    }

    public override void CreateViewHierarchy()
    {
        SetSprite(ElementName(_type1));
        // Any overlay from an earlier call is removed first, so rebuilding the view never stacks
        // overlays.
        if (_overlay != null)
        {
            _overlay.RemoveFromContainer();
        }
        _overlay = new ProgressSpriteWithOverlay(Config.tileSize, Config.tileSize, NodeAlign.TOPLEFT, MergeValue() + string.Empty);
        _grid.AddInTilesOverlays(_overlay);
        SetBg(new FSprite("bg_" + ElementName(_type1)), false);
    }

    public static string ElementName(int type)
    {
        // Types 6 and above share the type-5 art, so type 7 gives "food5".
        if (type >= 6)
        {
            type = 5;
        }
        return "food" + type;
    }

    public int ImproveMaxLifeLevel()
	{
        // For example _type1 6 gives level 2, while _type1 3 gives -1, which grants no max-life
        // bonus.
        return _type1 - MIN_TYPE_MAX_LIFE_IMPROVE;
	}

    public override void MergeActionOnCharacter(CharacterTile tile, int Num)
    {
        int maxLifeLevel = ImproveMaxLifeLevel();
        if (maxLifeLevel >= 0)
        {
            if (tile.type1 < 19)
            {
                FSoundManager.PlaySound("eat0");
            }
            else
            {
                FSoundManager.PlaySound("eat0");
            }
        }
        else if (tile.type1 < 19)
        {
            FSoundManager.PlaySound("eat0");
        }
        else
        {
            FSoundManager.PlaySound("eat0");
        }
        // Max life rises only when both conditions hold, but the MergeValue heal below applies on
        // every merge.
        if (tile.type1 < 19 && maxLifeLevel >= 0)
        {
            tile.ImproveMaxLife(maxLifeLevel);
        }
        tile.EatHeal(MergeValue());
    }


	public override string MergeSound(GridTile tile)
	{
		// Merging into another HealthTile is silent when this tile's _type1 is at least 3, since
		// level -1 passes this test.
		if (tile is HealthTile && ImproveMaxLifeLevel() >= -1)
        {
			return string.Empty;
		}
		return base.MergeSound(tile);
	}

	protected override void UnkownItemAction()
	{
		_grid.AddEndOfTurnAction(_grid.AchievementUnknownFood);
    }
}
