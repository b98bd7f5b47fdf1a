/// <summary>
/// A progress tile of the Defense type. Its sprite is "shield" plus its type, with types 6 and up
/// drawn as 5, so type 7 gives shield5. Each view rebuild replaces the tileSize-square overlay
/// labelled with MergeValue. Merging onto a character passes that value to EatDefense, and an
/// unknown item queues an end-of-turn achievement.
/// </summary>
public class DefenseTile : ProgressTile {

    public DefenseTile(Grid grid, int r, int c) : base(grid, r, c) {
        _type0 = TileType.Defense;
    }

    public override void CreateViewHierarchy() {
        SetSprite(ElementName(_type1));
        if (_overlay != null) {
            _overlay.RemoveFromContainer();
        }
        _overlay = new ProgressSpriteWithOverlay(Config.tileSize, Config.tileSize, NodeAlign.BOTTOMRIGHT, this.MergeValue() + "");
        _grid.AddInTilesOverlays(_overlay);

        SetBg(new FSprite("bg_" + ElementName(_type1)), false);
    }

    public static string ElementName(int type) {
        if (type >= 6) {
            type = 5;
        }
        return "shield" + type;
    }

    public override void MergeActionOnCharacter(CharacterTile tile, int Num) {
        tile.EatDefense(this.MergeValue());
    }

    protected override void UnkownItemAction() {
        _grid.AddEndOfTurnAction(_grid.AchievementUnknownShield);
    }
}
