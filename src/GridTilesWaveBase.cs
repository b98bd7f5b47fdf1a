/*
 * Schedules a ripple over a tile list, or over the grid's tiles when the list is null. Start
 * records the centre tile's goal and gives every non-null tile a 0.001 s tween used only as a
 * timer, delayed by its distance from the centre; on completion the tween calls HandleTile, which
 * subclasses override. The largest delay is kept in _maxDelay.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GridTilesWaveBase
{
	public GridTilesWaveBase(Grid grid) : this(grid, grid.tiles)
	{
	}

	public GridTilesWaveBase(Grid grid, IList<GridTile> list)
	{
		this._grid = grid;
		if (list == null)
		{
			this._list = this._grid.tiles;
			return;
		}
		this._list = list;
	}

	protected virtual void HandleTile(AbstractGoTween tween)
	{
	}

	public virtual void Start(GridTile centerTile, float duration, float amplitude)
	{
		this._centerX = centerTile.xGoal;
		this._centerY = centerTile.yGoal;
		this._amplitude = amplitude;
		this._maxDelay = 0f;
		foreach (GridTile gridTile in this._list)
		{
			if (gridTile != null)
			{
				float xGoal = gridTile.xGoal;
				float yGoal = gridTile.yGoal;
				Vector2 offset = new Vector2(xGoal - this._centerX, yGoal - this._centerY);
				// Delay is half the distance in tiles times duration over 2.5, e.g. duration 1 and
				// 3 tiles away gives 1.5 times 0.4, which is 0.6 s.
				float tileDelay = offset.magnitude / this._grid.tileSize / 2f * duration / 2.5f;
				GoTweenConfig goTweenConfig = new GoTweenConfig
				{
					delay = tileDelay
				};
				goTweenConfig.onComplete(new Action<AbstractGoTween>(this.HandleTile));
				// No property is tweened; the tween exists only so its delay triggers HandleTile.
				Go.to(gridTile, 0.001f, goTweenConfig);
				if (tileDelay > this._maxDelay)
				{
					this._maxDelay = tileDelay;
				}
			}
		}
	}

	protected float _amplitude;

	protected float _centerX;

	protected float _centerY;

	protected Grid _grid;

	protected IList<GridTile> _list;

	protected float _maxDelay;
}
