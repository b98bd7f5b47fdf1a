/*
 * A tile of attack type whose sprite, background and value overlay depend on its element; merging
 * it onto a character passes its merge value to that character's EatAttack.
 */
using UnityEngine;


public class AttackTile : ProgressTile {

    public AttackTile(Grid grid, int r, int c) : base(grid, r, c) {
        _type0 = TileType.Attack;
    }

	public override void CreateViewHierarchy() {
		SetSprite(ElementName(_type1));

        // Any previous overlay is removed first, so repeated calls do not stack overlays; the new
        // overlay shows the merge value as text.
        if (_overlay != null) {
            _overlay.RemoveFromContainer();
        }
        _overlay = new ProgressSpriteWithOverlay(Config.tileSize, Config.tileSize, NodeAlign.BOTTOMLEFT, this.MergeValue() + string.Empty);
        _grid.AddInTilesOverlays(_overlay);

        SetBg(new FSprite("bg_" + ElementName(_type1)), false);
    }

    public static string ElementName(int type) {
        // Types 6 and above share the last sprite: type 7 gives "weapon5".
        if (type >= 6) {
            type = 5;
        }
        return "weapon" + type;
    }

    public override void MergeActionOnCharacter(CharacterTile tile, int Num) {
		tile.EatAttack(this.MergeValue());
	}

    protected override void UnkownItemAction() {
        _grid.AddEndOfTurnAction(_grid.AchievementUnknownWeapon);
    }
}
