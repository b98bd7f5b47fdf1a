/*
 * A gold board tile whose sprite is "gold" followed by _type1.
 */
using UnityEngine;



public class GoldTile : ProgressTile {

  public GoldTile( Grid grid, int r, int c ) : base( grid, r, c ) {
    _type0 = TileType.Gold;
  }


  public override void CreateViewHierarchy() {
    SetSprite( "gold" + _type1 );
  }
}
