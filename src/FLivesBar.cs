/*
 * Draws a row of heart sprites, each filled according to a fractional life count, and animates
 * that count. remainingLives clamps to the range 0 to max and calls Update, which fills hearts by
 * child index. Hearts must therefore stay children 0 to max-1, in order. GoToAnimated tweens the
 * property, and StartOneLifeLostAnimation combines that tween with a blink and a delayed dust puff
 * on the lost heart.
 */
using UnityEngine;

public class FLivesBar : FSizedContainer
{
	protected static Color offColor = new Color(0.3f, 0.3f, 0.3f, 1f);
	protected int _maxLives;
	protected int _poofLifeIdx;
	protected float _remainingLives;
	
	private const float MARGIN = -10f;
	
	public FLivesBar(int maxLives)
	{
		_maxLives = maxLives;
		_remainingLives = maxLives;
		
		Init();
		Update();
	}

	public void GoToAnimated(float newRemainingLives, float duration, float delay, bool particles = false)
	{
		if (duration <= 0f && delay <= 0f)
		{
			remainingLives = newRemainingLives;
			if (particles)
			{
				// With no tween running, the particle handler is called directly with a null
				// tween, which it does not read.
				HandleGoAnimatedEnd(null);
			}
		}
		else
		{
			GoTweenConfig config = new GoTweenConfig().floatProp("remainingLives", newRemainingLives);
			config.easeType = GoEaseType.ExpoOut;
			config.delay = delay;
			if (particles)
			{
				config.onComplete(HandleGoAnimatedEnd);
			}
			Go.to(this, duration, config);
		}
	}
	
	protected void HandleGoAnimatedEnd(AbstractGoTween tween)
	{
		int count = Mathf.FloorToInt(_remainingLives);
		for (int i = 0; i < count; i++)
		{
			FLeftToRightSplitSprite heart = GetChildAt(i) as FLeftToRightSplitSprite;
			FxParticles.Stars(heart.LocalToGlobal(Vector2.zero), 10, 10f, Color.red, FxParticles.COLOR_ZERO, 2f, true);
		}
	}
	
	public override void HandleRemovedFromStage()
	{
		base.HandleRemovedFromStage();
	}
	
	protected void Init()
	{
		FLeftToRightSplitSprite heart = new FLeftToRightSplitSprite("coeur");
		
		// The negative MARGIN overlaps neighbouring hearts by 10 units. For example, 3 hearts 50
		// wide give a width of 150 - 20 = 130.
		_width = _maxLives * heart.textureRect.width + (_maxLives - 1) * MARGIN; 
		if (_width < 0f)
		{
			_width = 0f;
		}
		_height = heart.textureRect.height;
		
		// Positions start from the left edge so the row is centered. In the 130 example, the
		// hearts land at -40, 0 and 40.
		float currentX = -_width * 0.5f;
		for (int i = 0; i < _maxLives; i++)
		{
			heart = new FLeftToRightSplitSprite("coeur");
			// This random ratio is overwritten by the Update call that follows Init in the
			// constructor.
			heart.splitRatio = RXRandom.Float();
			heart.bottomColor = Color.white;
			heart.topColor = offColor;
			AddChild(heart);
			
			currentX += (heart.textureRect.width * 0.5f);
			heart.x = currentX;
			
			currentX += (heart.textureRect.width * 0.5f) + MARGIN;
		}
	}
	
	public float remainingLives
	{
		get { return _remainingLives; }
		set
		{
			if (value < 0)
			{
				value = 0;
			}
			
			if (value > _maxLives)
			{
				value = _maxLives;
			}
			
			if (value != _remainingLives)
			{
				_remainingLives = value;
				Update();
			}
		}
	}
	
	protected void Poof()
	{
		FNode child = GetChildAt(_poofLifeIdx);
		FxParticles.Dust(child.LocalToGlobal(Vector2.zero), 10, 10f, 0.5f);
	}
	
	public void StartOneLifeLostAnimation(int toLivesCount, float delay)
	{
		// Snaps to one life above the target, so the heart at index toLivesCount is full before it
		// blinks and drains.
		remainingLives = toLivesCount + 1f;
		
		BlinkUtil.Go(GetChildAt(toLivesCount), delay, 0.1f, 0.5f);
		
		GoToAnimated(toLivesCount, 1f, delay);
		
		_poofLifeIdx = toLivesCount;
		// The dust puff fires a fixed 1.5 s after this call, independent of delay.
		Futile.instance.StartDelayedCallback(Poof, 1.5f);
	}

	protected void Update()
	{
		int remainingLivesCount = Mathf.FloorToInt(_remainingLives);
		
		int idx = 0;
		for (; idx < remainingLivesCount; idx++)
		{
			FLeftToRightSplitSprite heart = GetChildAt(idx) as FLeftToRightSplitSprite;
			heart.splitRatio = 1f;
		}
		if (idx < _maxLives)
		{
			FLeftToRightSplitSprite heart = GetChildAt(idx) as FLeftToRightSplitSprite;
			// For example, with 2.4 lives, hearts 0 and 1 get ratio 1, heart 2 gets 0.4 and the
			// rest get 0.
			heart.splitRatio = _remainingLives - remainingLivesCount;
			idx++;
		}
		for (; idx < _maxLives; idx++)
		{
			FLeftToRightSplitSprite heart = GetChildAt(idx) as FLeftToRightSplitSprite;
			heart.splitRatio = 0f;
		}
	}
}
