using UnityEngine;

/// <summary>
/// Base class of FFacetNode subclasses that use FAtlasElements, like FSprite, FTile, FLabel
/// <note>A FNode with a _facetType type will be ready to draw facets that adhere to (GetVertices().Count==(int)_facetType)</note>
/// </summary>
public class FFacetElementNode : FFacetNode
{
    protected FAtlasElement _element;

    /// <summary>
    /// Constructs a FFacetElementNode
    /// </summary>
    public FFacetElementNode()
    {
    }

    /// <summary>
    /// Hook for subclasses. It runs after Init and after every real element change.
    /// </summary>
    public virtual void HandleElementChanged()
    {
    }

    /// <summary>
    /// Used by the subclass to initialize this node as a _facetType node
    /// <note>A FNode with a _facetType type will be ready to draw facets that adhere to (GetVertices().Count==(int)_facetType)</note>
    ///
    /// </summary>
    /// <param name="facetType">The general type of this node - TriangleList for a mesh with unlimited number of vertices, or Quad for a  normal sprite facet node type. Use None for other nodes that don't draw facets</param>
    /// <param name="element">The element we use to determine our uvs and atlas</param>
    /// <param name="numberOfFacetsNeeded">The number of facet sections needed by this node - for Font, this would probably be the number of chracters in the text (minus any whitespace)</param>
    protected void Init(FFacetType facetType, FAtlasElement element, int numberOfFacetsNeeded)
    {
        // Must be set before base.Init, which takes the atlas from it, so element must not be
        // null.
        _element = element;

        base.Init(facetType, _element.atlas, numberOfFacetsNeeded);

        HandleElementChanged();
    }

    public void SetElementByName(string elementName)
    {
        element = Futile.atlasManager.GetElementWithName(elementName);
    }

    public FAtlasElement element
    {
        get
        {
            return _element;
        }
        set
        {
            // Assigning the same element does nothing. The getter assumes Init has already set
            // _element.
            if (_element != value)
            {
                // Compared before _element is overwritten.
                bool hasAtlasChanged = _element.atlas != value.atlas;

                _element = value;

                if (hasAtlasChanged)
                {
                    _atlas = _element.atlas;

                    // Only an atlas change needs the stage to rebuild its facets. An element on
                    // the same atlas needs only HandleElementChanged.
                    if (_isOnStage)
                    {
                        _stage.HandleFacetsChanged();
                    }
                }

                HandleElementChanged();
            }
        }
    }
}
