/*
 * Base for timed grid effects: Go sets the countdown and subscribes HandleUpdate to Futile's
 * update signal. Each update subtracts the frame time, and reaching zero calls Stop, which
 * unsubscribes. Subclasses override HandleUpdate and call the base to keep this timing.
 */
using UnityEngine;

public class GridTilesFx
{
	public GridTilesFx(Grid grid)
	{
		this._grid = grid;
	}

	public virtual void Go(float duration)
	{
		// Calling Go again before Stop restarts the countdown; the handler stays subscribed once.
		this._duration = (this._countdown = duration);
		Futile.instance.SignalUpdate -= new Futile.FutileUpdateDelegate(this.HandleUpdate);
		Futile.instance.SignalUpdate += new Futile.FutileUpdateDelegate(this.HandleUpdate);
	}

	protected virtual void HandleUpdate()
	{
		this._countdown -= Time.deltaTime;
		if (this._countdown <= 0f)
		{
			this.Stop();
		}
	}

	public virtual void Stop()
	{
		// Resets the countdown so the effect can be started again; it may also be called early to
		// cut the effect short.
		this._countdown = this._duration;
		Futile.instance.SignalUpdate -= new Futile.FutileUpdateDelegate(this.HandleUpdate);
	}

	protected float _countdown;

	protected float _duration;

	protected Grid _grid;
}
