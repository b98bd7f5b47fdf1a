/*
 * A white sprite shrunk to 0.5 to 1.5 units wide, with random rotation. Its alpha swings 0.1
 * either side of a random base, with a random period of 0.5 to 2 seconds.
 */
using UnityEngine;
using System;

public class DynamicStar : FSprite {
	protected float _alphaBase;
	protected float _period;
	protected float _periodRatio;
	protected float _scaleBase;

	public DynamicStar() : base("Atlases/bg0_White") {
		_alphaBase = RXRandom.Range(0.25f, 0.75f);
		_period = RXRandom.Range(0.5f, 2f);
		_periodRatio = (float)Math.PI * 2f / _period;
		rotation = RXRandom.Float(360f);
		scale = 1f / textureRect.width * RXRandom.Range(0.5f, 1.5f);
	}

	public void HandleUpdate() {
		alpha = _alphaBase + 0.1f * Mathf.Sin(Time.realtimeSinceStartup * _periodRatio);
	}
}
