using UnityEngine;

/// <summary>
/// Cuts a hole in the shape of another sprite, where that sprite stands on the stage. Setting the
/// hole sprite takes its place and keeps following it every frame until told otherwise. The pass
/// itself is the renderer's.
/// </summary>
public class FSpriteHolesShader : FShader
{
    protected FSprite _hole0;
    protected Rect _hole0Rect;
    protected bool _updateEveryFrameHole0;

    public FSpriteHolesShader() : base("SpriteHoles")
    {
    }

    protected void HandleUpdate()
    {
        UpdateHole0();
    }

    public void SetHole0(FSprite sprite)
    {
        _hole0 = sprite;
        UpdateHole0();
        UpdateEveryFrameHole0(true);
    }

    public void UpdateEveryFrameHole0(bool update = true)
    {
        if (update != _updateEveryFrameHole0)
        {
            _updateEveryFrameHole0 = update;
            if (update)
            {
                Futile.instance.SignalUpdate += HandleUpdate;
            }
            else
            {
                Futile.instance.SignalUpdate -= HandleUpdate;
            }
        }
    }

    /// <summary>
    /// The hole is the stage bounds of the sprite's corners.
    /// </summary>
    protected void UpdateHole0()
    {
        Rect rect = _hole0.textureRect;
        Vector2[] corners = { new Vector2(rect.x, rect.y), new Vector2(rect.x + rect.width, rect.y), new Vector2(rect.x, rect.y + rect.height), new Vector2(rect.x + rect.width, rect.y + rect.height) };
        float minX = float.MaxValue;
        float minY = float.MaxValue;
        float maxX = float.MinValue;
        float maxY = float.MinValue;
        foreach (Vector2 corner in corners)
        {
            Vector2 global = _hole0.LocalToGlobal(corner);
            minX = Mathf.Min(minX, global.x);
            minY = Mathf.Min(minY, global.y);
            maxX = Mathf.Max(maxX, global.x);
            maxY = Mathf.Max(maxY, global.y);
        }
        _hole0Rect = new Rect(minX, minY, maxX - minX, maxY - minY);
    }
}
