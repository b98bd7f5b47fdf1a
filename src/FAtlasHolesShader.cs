/// <summary>
/// Cuts up to two holes in a sprite, each shaped by a mask element laid over the sprite's element.
/// A hole is kept until reset; digging it again binds it to the sprite's new element. The pass
/// itself is the renderer's.
/// </summary>
public class FAtlasHolesShader : FShader
{
    protected FAtlasElement _hole0Mask;
    protected FAtlasElement _hole0Sprite;
    protected FAtlasElement _hole1Mask;
    protected FAtlasElement _hole1Sprite;

    public FAtlasHolesShader() : base("AtlasHoles")
    {
    }

    public void ResetHole0()
    {
        _hole0Mask = null;
        _hole0Sprite = null;
    }

    public void ResetHole1()
    {
        _hole1Mask = null;
        _hole1Sprite = null;
    }

    public void SetHole0(FAtlasElement mask, FAtlasElement sprite)
    {
        _hole0Mask = mask;
        _hole0Sprite = sprite;
    }

    public void SetHole1(FAtlasElement mask, FAtlasElement sprite)
    {
        _hole1Mask = mask;
        _hole1Sprite = sprite;
    }

    public void UpdateToDig0(FAtlasElement sprite)
    {
        if (_hole0Mask != null)
        {
            _hole0Sprite = sprite;
        }
    }

    public void UpdateToDig1(FAtlasElement sprite)
    {
        if (_hole1Mask != null)
        {
            _hole1Sprite = sprite;
        }
    }
}
