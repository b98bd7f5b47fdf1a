// Stands in for Futile's FutileParams (outside code), written from Main.Start.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A resolution level: used for screens whose longest side is at most maxLength pixels.
/// </summary>
internal class FResolutionLevel
{
    public float maxLength;
    public float displayScale;
    public float resourceScale;
    public string resourceSuffix;
}

/// <summary>
/// What Futile.Init needs: the allowed orientations, the resolution levels (in increasing
/// maxLength), whether to scale to the screen between levels, and the stage origin (0..1 of the
/// screen).
/// </summary>
public class FutileParams
{
    public bool supportsLandscapeLeft;
    public bool supportsLandscapeRight;
    public bool supportsPortrait;
    public bool supportsPortraitUpsideDown;
    internal List<FResolutionLevel> resLevels = new List<FResolutionLevel>();
    public bool shouldLerpToNearestResolutionLevel;
    public Vector2 origin = Vector2.zero;

    public FutileParams(bool supportsLandscapeLeft, bool supportsLandscapeRight, bool supportsPortrait, bool supportsPortraitUpsideDown)
    {
        this.supportsLandscapeLeft = supportsLandscapeLeft;
        this.supportsLandscapeRight = supportsLandscapeRight;
        this.supportsPortrait = supportsPortrait;
        this.supportsPortraitUpsideDown = supportsPortraitUpsideDown;
    }

    public void AddResolutionLevel(float maxLength, float displayScale, float resourceScale, string resourceSuffix)
    {
        FResolutionLevel level = new FResolutionLevel();
        level.maxLength = maxLength;
        level.displayScale = displayScale;
        level.resourceScale = resourceScale;
        level.resourceSuffix = resourceSuffix;
        resLevels.Add(level);
    }
}
