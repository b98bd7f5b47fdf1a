using System.Collections.Generic;

/// <summary>
/// A named list of frames, played in order by the animatable sprites.
/// </summary>
public class Animation
{
    public List<AnimationFrame> Frames = new List<AnimationFrame>();
    public string Name;

    public Animation(string name)
    {
        Name = name;
    }
}
