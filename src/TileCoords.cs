/*
 * Mutable row and column pair; Add and Sub change this object in place rather than returning a new
 * one.
 */
using UnityEngine;

public class TileCoords
{
	public int r;
	public int c;

	public TileCoords( GridTile tile )
	{
		r = tile.r;
		c = tile.c;
	}

	public TileCoords( TileCoords toClone ) 
	{
		Copy( toClone );
	}

	public TileCoords( int r_, int c_ )
	{
		r = r_;
		c = c_;
	}

	public void Add( TileCoords addIt )
	{
		this.r += addIt.r;
		this.c += addIt.c;
	}

	public void Add( TileCoords addIt, int multiplicator )
	{
		// e.g. (2,3) plus (1,-1) with multiplicator 2 becomes (4,1).
		this.r += addIt.r * multiplicator;
		this.c += addIt.c * multiplicator;
	}

	public void Copy( TileCoords toClone )
	{
		r = toClone.r;
        c = toClone.c;
	}

	public void Sub( TileCoords subIt )
	{
        this.r -= subIt.r;
        this.c -= subIt.c;
	}

	public void Sub( TileCoords subIt, int multiplicator )
	{
		this.r -= subIt.r * multiplicator;
		this.c -= subIt.c * multiplicator;
	}

	public override string ToString ()
	{
		// Gives e.g. "[TileCoords r=2 c=3]".
		return string.Format( "[TileCoords r=" + r + " c=" + c + "]");
	}
}
