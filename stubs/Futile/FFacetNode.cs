// Stands in for Futile's FFacetNode and FFacetType (outside code), written from the in-tree
// FFacetElementNode. The facets themselves (meshes) are the renderer's and are not rebuilt.
/// <summary>
/// The kind of facets a node draws.
/// </summary>
public enum FFacetType
{
    Quad,
    Triangle
}

/// <summary>
/// A node that draws facets from one atlas.
/// </summary>
public class FFacetNode : FNode
{
    protected FAtlas _atlas;
    protected FFacetType _facetType;
    protected int _numberOfFacetsNeeded;

    public FFacetNode()
    {
    }

    protected void Init(FFacetType facetType, FAtlas atlas, int numberOfFacetsNeeded)
    {
        _facetType = facetType;
        _atlas = atlas;
        _numberOfFacetsNeeded = numberOfFacetsNeeded;
    }
}
