/*
 * A sprite that plays named frame animations from AnimationManager's set for one file, either
 * looping or stopping on the last frame. HandleUpdate runs from Futile's update signal only while
 * the sprite is on stage. RunAnimation starts from frame 0 and clears any pause, PauseAnimation
 * and ResumeAnimation freeze and continue the frame clock, and StopAnimation shows the default
 * frame.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Wrapper of FSprite that plays a few animations
/// Assumed to be created and destroyed multiple times
/// </summary>
public class FAnimatableSprite : FSprite
{
    private Animation _currentAnimation;
    private int _currentIndex;
    private FAtlasElement _defaultFrame;
    private string _file;
    private bool _loop;
    private int _maxFrames;
    private float _passedTime;
    private bool _paused;

    public int AnimationCount
    {
        get { return animations.Count; }
    }

    private IDictionary<string, Animation> animations;

    public FAnimatableSprite( string defaultFrame, string animationsFile ) : base( defaultFrame )
    {
        animations = new Dictionary<string, Animation>();
        _defaultFrame = Futile.atlasManager.GetElementWithName( defaultFrame );
        _file = animationsFile;
        LoadAnimations();
    }
    
    public override void HandleAddedToStage()
    {
        // Subscribing here and unsubscribing on removal keeps an off-stage sprite from being
        // ticked.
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
        // While paused no time is added, so a resume continues the current frame's wait where it
        // stopped.
        if ( _currentAnimation != null && !_paused )
        {
            _passedTime += Time.deltaTime;
            // The element for the current index is set once its duration has passed; then the
            // index advances and leftover time is discarded.
            if ( _passedTime > _currentAnimation.Frames[ _currentIndex ].Duration )
            {
                element = _currentAnimation.Frames[ _currentIndex ].Element;
                _currentIndex++;
                if ( _currentIndex >= _maxFrames )
                {
                    // Without looping, playback pauses on the last frame, which a resume shows
                    // again. Only RunAnimation sets the index back to 0.
                    if( _loop )
                    {
                        _currentIndex = 0;
                    }
                    else
                    {
                        _currentIndex = _maxFrames - 1;
                        PauseAnimation();
                    }
                }
                _passedTime = 0.0f;
            }
        }
    }
    
    private void LoadAnimations()
    {
        animations = AnimationManager.Instance.GetAnimationsForFile( _file );
    }

    public void PauseAnimation()
    {
        _paused = true;
    }

    public void ResumeAnimation()
    {
        _paused = false;
    }
    
    /// <summary>
    /// loop defaults to true, and the name is looked up directly in the loaded set.
    /// </summary>
    public void RunAnimation( string animation, bool loop = true )
    {
        _currentAnimation = animations[ animation ];
        _loop = loop;
        _paused = false;
        _maxFrames = _currentAnimation.Frames.Count;
        _currentIndex = 0;
    }

    public void StopAnimation()
    {
        // With no current animation HandleUpdate no longer changes element, so the default frame
        // stays.
        _currentAnimation = null;
        //needs to return default frame
        element = _defaultFrame;
    }

}
