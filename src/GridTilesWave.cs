/*
 * Ripple that pushes tiles away from a centre tile. GridTilesWaveBase schedules each tile's
 * callback with a delay that grows with distance, and HandleTile gives the tile an outward speed
 * impulse that weakens with distance.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class GridTilesWave : global::GridTilesWaveBase
{
	public GridTilesWave(Grid grid) : base(grid)
	{
	}

	protected override void HandleTile(AbstractGoTween tween)
	{
		GridTile gridTile = (tween as GoTween).target as GridTile;
		float xGoal = gridTile.xGoal;
		float yGoal = gridTile.yGoal;
		// Skipping the centre tile also avoids dividing by a zero distance below.
		if (xGoal != this._centerX || yGoal != this._centerY)
		{
			Vector2 direction = new Vector2(xGoal - this._centerX, yGoal - this._centerY);
			float magnitude = direction.magnitude;
			if (magnitude > 0.0001f)
			{
				direction.Normalize();
				// Push is 10 times amplitude divided by distance in tiles, e.g. amplitude 20 gives
				// 200 for the adjacent tile and 100 for a tile two away.
				float push = 10f * this._amplitude / (magnitude / this._grid.tileSize);
				gridTile.SmallMoveAddSpeed(direction.x * push, direction.y * push, true);
			}
		}
	}
}
