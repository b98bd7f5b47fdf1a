/*
 * Stacks up to two sun-ray bouquets, an aura at double scale and a sprite, added in that order,
 * and runs looping tweens on them. Start launches the loops and Stop destroys them. Removal from
 * the stage calls Stop, so the endless tweens do not outlive the node.
 */
using UnityEngine;

public class FSpriteWithAura : FContainer
{
	private GoTween _tween0;
	private GoTween _tween1;
	private GoTween _tween2;
	protected bool _vibrate;
	
	public FSpriteWithAura(string element, string auraElement, bool vibrate, FSunRaysBouquet bouquet0, FSunRaysBouquet bouquet1)
	{
		_vibrate = vibrate;
		
		this.bouquet0 = bouquet0;
		this.bouquet1 = bouquet1;
		
		if (bouquet0 != null)
		{
			AddChild(bouquet0);
		}
		if (bouquet1 != null)
		{
			AddChild(bouquet1);
		}
		
		auraSprite = new FSprite(auraElement);
		auraSprite.scale = 2f;
		sprite = new FSprite(element);
		AddChild(auraSprite);
		AddChild(sprite);
		
		Start();
	}
	
	public override void HandleRemovedFromStage()
	{
		Stop();
		
		base.HandleRemovedFromStage();
	}
	
	public void setElements(string element, string auraElement)
	{
		// Swaps the atlas elements in place while the running tweens keep going.
		sprite.element = Futile.atlasManager.GetElementWithName(element);
		auraSprite.element = Futile.atlasManager.GetElementWithName(auraElement);
	}
	
	public void Start()
	{
		if (_vibrate)
		{
			// Iterations of -1 with PingPong loop forever, swinging between the start rotation and
			// 45 degrees over 5 s each way.
			GoTweenConfig rotationConfig2 = new GoTweenConfig().floatProp("rotation", 45f).setIterations(-1, GoLoopType.PingPong);
			rotationConfig2.easeType = GoEaseType.SineInOut;
			_tween2 = Go.to(sprite, 5f, rotationConfig2);
		}
		auraSprite.alpha = 0.7f;
		FxUtils.OscilAlpha(auraSprite, 0.5f, 1f);
		if (bouquet0 != null)
		{
			GoTweenConfig rotationConfig = new GoTweenConfig().floatProp("rotation", 90f).setIterations(-1, GoLoopType.PingPong);
			rotationConfig.easeType = GoEaseType.SineInOut;
			// The two bouquets turn in opposite directions with different periods: 3 s and 1.9 s.
			_tween0 = Go.to(bouquet0, 3f, rotationConfig);
		}
		if (bouquet1 != null)
		{
			GoTweenConfig rotationConfig = new GoTweenConfig().floatProp("rotation", -90f).setIterations(-1, GoLoopType.PingPong);
			rotationConfig.easeType = GoEaseType.SineInOut;
			_tween1 = Go.to(bouquet1, 1.9f, rotationConfig);
		}
	}
	
	public void Stop()
	{
		FxUtils.CancelActions(auraSprite);
		if (_tween0 != null)
		{
			_tween0.destroy();
		}
		// The fields are nulled, so a second Stop skips tweens that are already destroyed.
		_tween0 = null;
		if (_tween1 != null)
		{
			_tween1.destroy();
		}
		_tween1 = null;
		if (_tween2 != null)
		{
			_tween2.destroy();
		}
		_tween2 = null;
	}

	public FSprite auraSprite;
	public FSunRaysBouquet bouquet0;
	public FSunRaysBouquet bouquet1;
	public FSprite sprite;
}
