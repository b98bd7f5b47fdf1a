/*
 * Wave action over a group of tiles that bumps each tile's scale as the wave reaches it, with
 * strength growing with group size.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TilesGroupWaveAction : GridTilesWaveAction
{
	public TilesGroupWaveAction( Grid grid, IList<GridTile> list, System.Action endAction ) : base( grid, list, null, endAction )
	{
		// An instance method cannot be passed in the base constructor call, so null goes there and
		// the action is set here.
		_action	= TileAction;
	}

	protected override void HandleTile(AbstractGoTween tween)
	{
		GridTile t = tween.target as GridTile;
		_action.Invoke( t, Vector2.zero );
	}

	public void Start(GridTile centerTile = null)
	{
		float bumpFactor 		= _list.Count;
		if ( bumpFactor > 8f )
			bumpFactor		= 8f;

		// A random tile is picked when no centre is given, so the list must not be empty.
		if ( centerTile == null )
		   centerTile			= _list[ RXRandom.Range( 0, _list.Count)];
		// The count is capped at 8, so 3 tiles give 0.15 and eight or more give 0.4.
		Start( centerTile, 0.5f, 0.5f * bumpFactor / 10.0f );
	}

	protected void TileAction( GridTile tile, Vector2 diff )
	{
		tile.BumpScale( _amplitude );
	}

}
