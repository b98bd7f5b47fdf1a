/*
 * Bobs a sprite up and down. Anim replaces any running chain with an endless ping-pong tween to 10
 * units below the current y, with a random 2.5 to 5 second period, and removal from stage destroys
 * it.
 */
using System;
using UnityEngine;

public class Cloud : FSprite
{
	private GoTweenChain _anim;

	public Cloud(FAtlasElement element) : base(element)
	{
	}

	public Cloud(string elementName) : this(Futile.atlasManager.GetElementWithName(elementName))
	{
	}

	public virtual void Anim(bool b)
	{
		if (_anim != null)
		{
			_anim.destroy();
		}
		// Because the target is taken from the current y, calling this while a tween is running
		// shifts the resting point.
		_anim = new GoTweenChain(new GoTweenCollectionConfig().setIterations(-1, GoLoopType.PingPong));
		_anim.autoRemoveOnComplete = true;
		GoTweenConfig goTweenConfig = new GoTweenConfig().floatProp("y", y - 10f, false);
		goTweenConfig.setEaseType(GoEaseType.SineInOut);
		_anim.append(new GoTween(this, RXRandom.Range(2.5f, 5f), goTweenConfig));
		_anim.play();
	}

	public override void HandleAddedToStage()
	{
		base.HandleAddedToStage();
	}

	public override void HandleRemovedFromStage()
	{
		if (_anim != null)
		{
			_anim.destroy();
		}
		base.HandleRemovedFromStage();
	}

	protected void HandleUpdate()
	{
	}

	protected void Layout()
	{
	}

	public void Update()
	{
	}
}
