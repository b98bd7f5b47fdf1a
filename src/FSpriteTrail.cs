using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ghost copies of a sprite that replay its past states, each the given number of frames late and
/// fainter the later it is. The trail places itself under the sprite, in the sprite's container,
/// and records the sprite every frame while on the stage; once the sprite has left its container
/// the ghosts catch up with its last state. additive draws the ghosts with the additive shader.
/// </summary>
public class FSpriteTrail<T> : FContainer where T : BaseCursor2D, new()
{
    protected List<int> _frameDelays;
    protected List<FSprite> _ghosts = new List<FSprite>();
    protected List<T> _history = new List<T>();
    protected FSprite _source;

    public FSpriteTrail(FSprite source, List<int> frameDelays, bool additive = false)
    {
        _source = source;
        _frameDelays = frameDelays;

        foreach (int delay in _frameDelays)
        {
            FSprite ghost = new FSprite(source.element);
            if (additive)
            {
                ghost.shader = FShader.AdditiveColor;
            }
            _ghosts.Add(ghost);
            AddChild(ghost);
        }

        FContainer sourceContainer = source.container;
        for (int i = 0; i < sourceContainer.GetChildCount(); i++)
        {
            if (sourceContainer.GetChildAt(i) == source)
            {
                sourceContainer.AddChildAtIndex(this, i);
                break;
            }
        }

        Record();
        UpdateGhosts();
    }

    public void FadeIn(float duration)
    {
        alpha = 0f;
        FxUtils.FadeIn(this, duration);
    }

    /// <summary>
    /// The trail removes itself once faded out.
    /// </summary>
    public void FadeOut(float duration)
    {
        FxUtils.FadeOut(this, duration, true);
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

    protected void HandleUpdate()
    {
        Record();
        UpdateGhosts();
    }

    /// <summary>
    /// Newest state first; the history is as long as the longest delay.
    /// </summary>
    protected void Record()
    {
        T cursor = new T();
        if (_source.container != null || _history.Count == 0)
        {
            cursor.SetValuesFromNode(_source);
        }
        else
        {
            cursor.SetValuesFromCursor(_history[0]);
        }
        _history.Insert(0, cursor);

        int maxDelay = 0;
        foreach (int delay in _frameDelays)
        {
            maxDelay = Mathf.Max(maxDelay, delay);
        }
        if (_history.Count > maxDelay + 1)
        {
            _history.RemoveAt(_history.Count - 1);
        }
    }

    protected void UpdateGhosts()
    {
        for (int i = 0; i < _ghosts.Count; i++)
        {
            _history[System.Math.Min(_frameDelays[i], _history.Count - 1)].SetOnNode(_ghosts[i]);
            _ghosts[i].alpha *= 1f - (i + 1f) / (_ghosts.Count + 1f);
        }
    }
}
