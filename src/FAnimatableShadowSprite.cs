/*
 * A shadowed sprite that loops named frame animations loaded from AnimationManager for one file.
 * It listens to Futile's update signal only while on stage. RunAnimation picks an animation
 * starting at frame 0, and StopAnimation restores the default frame.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Wrapper of FShadowSprite that plays a few animations
/// Assumed to be created and destroyed multiple times
/// </summary>
public class FAnimatableShadowSprite : FShadowSprite
{
	private Animation _currentAnimation;
	private int _currentIndex;
	private FAtlasElement _defaultFrame;
	private string _file;
	private int _maxFrames;
	private float _passedTime;

	public int AnimationCount
	{
		get { return animations.Count; }
	}

	private IDictionary<string, Animation> animations;

	public FAnimatableShadowSprite( string defaultFrame, string animationsFile, float offsetX, float offsetY ) : base( defaultFrame, offsetX, offsetY )
	{
		// LoadAnimations replaces this empty dictionary with the manager's set for the file.
		animations = new Dictionary<string, Animation>();
		_defaultFrame = Futile.atlasManager.GetElementWithName( defaultFrame );
		_file = animationsFile;
		LoadAnimations();
	}

	public override void HandleAddedToStage()
	{
		Futile.instance.SignalUpdate += HandleUpdate;
		base.HandleAddedToStage();
	}

	public override void HandleRemovedFromStage()
	{
		Futile.instance.SignalUpdate -= HandleUpdate;
		base.HandleRemovedFromStage();
	}

	public void HandleUpdate()
	{
		if( _currentAnimation != null )
		{
			_passedTime += Time.deltaTime;
			// A frame's element is set only once its duration has passed; then the index advances
			// and the counter restarts at 0, dropping any overshoot. With a 0.5s duration and 0.2s
			// updates, the switch happens on the third update, at 0.6s.
			if( _passedTime > _currentAnimation.Frames[ _currentIndex ].Duration )
			{
				element = _currentAnimation.Frames[ _currentIndex ].Element;
				_currentIndex++;
				if( _currentIndex >= _maxFrames )
				{
					_currentIndex = 0;
				}
				_passedTime = 0.0f;
			}
		}
	}

	private void LoadAnimations()
	{
		animations = AnimationManager.Instance.GetAnimationsForFile( _file );
	}

	public void RunAnimation( string animation )
	{
		_currentAnimation = animations[ animation ];
		// The cached frame count is the bound HandleUpdate wraps the index at.
		_maxFrames = _currentAnimation.Frames.Count;
		_currentIndex = 0;
	}

	public void StopAnimation()
	{
		_currentAnimation = null;
		//needs to return default frame
		element = _defaultFrame;
	}
}
