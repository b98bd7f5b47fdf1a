/*
 * Pairs a grid tile with the position it comes from, using a far-off sentinel vector when there is
 * none.
 */
using UnityEngine;

public class TileFromPosition
{
	public GridTile		tile;
	public Vector2		fromPosition;

	static public Vector2		NULL_VECTOR2 = new Vector2(-1000000, -1000000);

	public TileFromPosition( GridTile tile ) : this( tile, NULL_VECTOR2 ) {}

	public TileFromPosition( GridTile tile, Vector2 fromPosition )
	{
		this.tile = tile;
		this.fromPosition = fromPosition;
	}
}
