/*
 * A container node with an integer tag, -1 until set, that can find a tagged descendant container.
 */
using UnityEngine;

public class FBaseContainer : FContainer
{
	protected int _tag = -1;

    public FBaseContainer()
    {
    }

    /// <summary>
    /// Depth-first in child order: each FBaseContainer child is tested before its own children,
    /// other nodes are skipped with their subtrees, and null means no match.
    /// </summary>
    public FBaseContainer GetFirstChildWithTag(int tag)
    {
        foreach ( FNode node in _childNodes )
        {
			var childContainer = node as FBaseContainer;
            if ( childContainer != null )
            {
                if ( childContainer.tag == tag )
                    return childContainer;

                childContainer = childContainer.GetFirstChildWithTag( tag );
                if ( null != childContainer )
                    return childContainer;
            }
		}
        return null;
    }

    public virtual int tag
    {
		get
		{
			return _tag;
		}
		set
		{
			_tag = value;
		}
    }
}
