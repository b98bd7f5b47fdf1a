// Stands in for Futile's Futile component (outside code) with the game's additions
// (sinceFromLastSaveTime, the StartDelayedCallback overload with a parameter), written from their
// callers in src/. Only the drawing is not rebuilt: FRenderer describes the stage as text.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Futile singleton: Init sets up the screen, the stage, the atlases and the touches. Each frame
/// (Update) it hands on the touches, runs the delayed callbacks that are due (game time) and sends
/// SignalUpdate.
/// </summary>
public class Futile : MonoBehaviour
{
    public delegate void FutileUpdateDelegate();

    public static Futile instance;
    public static FScreen screen;
    public static FStage stage;
    public static FAtlasManager atlasManager;
    public static FTouchManager touchManager;
    public static float displayScale = 1f;
    public static float resourceScale = 1f;
    public static string resourceSuffix = string.Empty;
    public static Color white = Color.white;

    /// <summary>
    /// Seconds of game time since the last save to the server; the game resets it.
    /// </summary>
    public static float sinceFromLastSaveTime;

    public event FutileUpdateDelegate SignalUpdate;

    protected List<FDelayedCallback> _delayedCallbacks = new List<FDelayedCallback>();

    private void Awake()
    {
        instance = this;
    }

    public void Init(FutileParams futileParams)
    {
        screen = new FScreen(futileParams);
        atlasManager = new FAtlasManager();
        touchManager = new FTouchManager();
        stage = new FStage();
    }

    public FDelayedCallback StartDelayedCallback(Action func, float delayTime)
    {
        FDelayedCallback callback = new FDelayedCallback(func, delayTime);
        _delayedCallbacks.Add(callback);
        return callback;
    }

    public FDelayedCallback StartDelayedCallback(Action<object> func, object param, float delayTime)
    {
        FDelayedCallback callback = new FDelayedCallback(func, param, delayTime);
        _delayedCallbacks.Add(callback);
        return callback;
    }

    /// <summary>
    /// Stops every waiting call of func.
    /// </summary>
    public void StopDelayedCall(Action func)
    {
        _delayedCallbacks.RemoveAll(callback => callback.func == func);
    }

    public void StopDelayedCall(FDelayedCallback callback)
    {
        _delayedCallbacks.Remove(callback);
    }

    private void Update()
    {
        sinceFromLastSaveTime += Time.deltaTime;
        screen.Update();
        touchManager.Update();

        // A callback started during this pass waits for the next frame; one stopped during it
        // does not run.
        foreach (FDelayedCallback callback in _delayedCallbacks.ToArray())
        {
            if (!_delayedCallbacks.Contains(callback))
            {
                continue;
            }
            callback.timeRemaining -= Time.deltaTime;
            if (callback.timeRemaining <= 0f)
            {
                _delayedCallbacks.Remove(callback);
                callback.Call();
            }
        }

        if (SignalUpdate != null)
        {
            SignalUpdate();
        }
    }
}
