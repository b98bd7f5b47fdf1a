// Stands in for Futile's FScreen (outside code) with the game's additions (lockOrientation,
// TagScale, ToggleLockRotation), written from their callers in src/.
using UnityEngine;

/// <summary>
/// The screen in points (pixels / Futile.displayScale). It picks the resolution level from the
/// screen's longest side, and signals a resize when the screen's pixel size changes.
/// </summary>
public class FScreen
{
    public delegate void ScreenResizeDelegate(bool wasOrientationChange);

    public event ScreenResizeDelegate SignalResize;

    public float width;
    public float height;
    public float halfWidth;
    public float halfHeight;
    protected float _pixelWidth;
    protected float _pixelHeight;
    internal Vector2 origin;

    /// <summary>
    /// The whole part of displayScale: 1, 2 or 3 on the usual screens.
    /// </summary>
    public int TagScale;

    /// <summary>
    /// Whether the player has locked the orientation. There is no device to rotate here, so it
    /// is kept for the game to read.
    /// </summary>
    public bool lockOrientation;

    protected FutileParams _futileParams;

    public FScreen(FutileParams futileParams)
    {
        _futileParams = futileParams;
        origin = futileParams.origin;
        UpdateSize();
    }

    public void ToggleLockRotation()
    {
        lockOrientation = !lockOrientation;
    }

    /// <summary>
    /// Called each frame by Futile: a new pixel size updates the points and signals the resize.
    /// </summary>
    internal void Update()
    {
        if (Screen.width != _pixelWidth || Screen.height != _pixelHeight)
        {
            bool wasLandscape = width > height;
            UpdateSize();
            if (SignalResize != null)
            {
                SignalResize(wasLandscape != width > height);
            }
        }
    }

    /// <summary>
    /// The level is the first whose maxLength holds the longest side, else the last; with
    /// shouldLerpToNearestResolutionLevel its displayScale grows with the side's share of it.
    /// </summary>
    protected void UpdateSize()
    {
        _pixelWidth = Screen.width;
        _pixelHeight = Screen.height;
        float length = Mathf.Max(_pixelWidth, _pixelHeight);
        FResolutionLevel level = _futileParams.resLevels[_futileParams.resLevels.Count - 1];
        foreach (FResolutionLevel candidate in _futileParams.resLevels)
        {
            if (candidate.maxLength >= length)
            {
                level = candidate;
                break;
            }
        }
        Futile.displayScale = level.displayScale;
        if (_futileParams.shouldLerpToNearestResolutionLevel)
        {
            Futile.displayScale *= length / level.maxLength;
        }
        Futile.resourceScale = level.resourceScale;
        Futile.resourceSuffix = level.resourceSuffix;
        TagScale = Mathf.FloorToInt(Futile.displayScale);
        width = _pixelWidth / Futile.displayScale;
        height = _pixelHeight / Futile.displayScale;
        halfWidth = width * 0.5f;
        halfHeight = height * 0.5f;
    }
}
