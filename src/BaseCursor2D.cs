/*
 * Keeps a position in global space and copies it to or from nodes by converting between global and
 * local coordinates.
 */
using UnityEngine;

public class BaseCursor2D 
	{
		public Vector2 position;

		public BaseCursor2D()
		{
		}

		public virtual void SetOnNode(FNode node)
		{
			// Converted into the container's local space because SetPosition places the node
			// relative to its container.
			node.SetPosition(node.container.GlobalToLocal(position));
		}

		public virtual void SetValuesFromCursor(BaseCursor2D cursor)
		{
			position = cursor.position;
		}

		public virtual void SetValuesFromNode(FNode node)
		{
			// The node's local origin mapped to global space.
			position = node.LocalToGlobal(Vector2.zero);
		}
	}
