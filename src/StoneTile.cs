/*
 * Grid tile of stone type that ignores breathing and small move nudges, draws a sprite chosen by
 * its subtype and adds stone particles when it explodes.
 */
using UnityEngine;

public class StoneTile : GridTile
{
	public StoneTile( Grid grid, int r, int c ) : base( grid, r, c )
	{
		_type0 = TileType.Stone;
	}

	public override void Breath( float ratio )
	{
	}


	public override void CreateViewHierarchy()
	{
		SetSprite("stone" + _type1 );
	}

	public override void ExplodeFx()
	{
		base.ExplodeFx();
		FxParticles.StoneExplo( LocalToGlobal(Vector2.zero), 20, _grid.tileSize *.75f, Color.white, 1.5f );
	}

	public override void SmallMoveAddPos( float addX, float addY ) {}
	public override void SmallMoveAddSpeed( float addX, float addY, bool resetLimit = true ) {}
}
