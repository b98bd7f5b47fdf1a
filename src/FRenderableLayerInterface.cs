/*
 * Contract for layers that get an Update with a depth and a PostUpdate.
 */
using UnityEngine;

public interface FRenderableLayerInterface
{
	void PostUpdate();
	void Update(int depth);
}
