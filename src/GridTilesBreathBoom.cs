/*
 * Makes every tile of the grid swing in and out for a set time, with the swing dying away as the
 * countdown runs out. Timing and update subscription come from GridTilesFx; each update computes
 * one shared ratio and passes it to every non-null tile's Breath.
 */
using UnityEngine;

public class GridTilesBreathBoom : GridTilesFx
{
	public GridTilesBreathBoom(Grid grid) : base(grid)
	{
		this._amplitude = 1f;
	}

	public virtual void Go(float duration, float ammplitude)
	{
		// The amplitude is stored before base.Go starts the countdown that HandleUpdate uses.
		this._amplitude = ammplitude;
		base.Go(duration);
	}

	protected void GridBreath()
	{
	}

	protected override void HandleUpdate()
	{
		// Radius is amplitude times (time left over duration) to the fourth power, so at half time
		// 1/16 of the amplitude remains. The angle advances 40 rad/s, a period of about 0.157 s.
		this._breathRadius = this._amplitude * Mathf.Pow(this._countdown / this._duration, 4f);
		this._breathAngle += Time.deltaTime * 40f;
		float ratio = Mathf.Cos(this._breathAngle) * this._breathRadius;
		foreach (GridTile gridTile in this._grid.tiles)
		{
			if (gridTile != null)
			{
				gridTile.Breath(ratio);
			}
		}
		// Runs after the tiles move, so the frame on which Stop fires still applies a breath.
		base.HandleUpdate();
	}

	protected float _amplitude;

	protected float _breathAngle;

	protected float _breathRadius;
}
