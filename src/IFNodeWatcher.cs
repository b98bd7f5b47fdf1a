/*
 * Two contracts: one notifies that watched nodes changed, the other exposes a read-only
 * propertyName.
 */
using UnityEngine;
public interface IFNodeWatcher
{
	void WatchedFNodesChanged();
}

public interface IGenericProperty
{
	string propertyName
	{
		get;
	}
}
