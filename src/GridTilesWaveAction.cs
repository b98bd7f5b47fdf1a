/*
 * Uses the same distance-timed ripple as GridTilesWaveBase, but instead of moving tiles it calls a
 * supplied action with each tile and its offset from the centre, and it can run an end action once
 * the farthest tile's delay has passed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class GridTilesWaveAction : global::GridTilesWaveBase
{
	public GridTilesWaveAction(Grid grid, IList<GridTile> list, Action<GridTile, Vector2> action, Action endAction) : base(grid, list)
	{
		this._endAction = endAction;
		this._action = action;
	}

	protected override void HandleTile(AbstractGoTween tween)
	{
		GridTile gridTile = (tween as GoTween).target as GridTile;
		float xGoal = gridTile.xGoal;
		float yGoal = gridTile.yGoal;
		Vector2 offset = new Vector2(xGoal - this._centerX, yGoal - this._centerY);
		this._action(gridTile, offset);
	}

	public override void Start(GridTile centerTile, float duration, float amplitude)
	{
		base.Start(centerTile, duration, amplitude);
		if (this._endAction != null)
		{
			// _maxDelay is known only after base.Start has scheduled every tile, so the end action
			// is set for about the time the farthest tile is handled.
			Futile.instance.StartDelayedCallback(this._endAction, this._maxDelay);
		}
	}

	protected Action<GridTile, Vector2> _action;

	protected Action _endAction;
}
