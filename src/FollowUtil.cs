/*
 * Moves a follower node onto another node's global origin on every Futile update, converting that
 * point into the follower's container space. A static map tracks one pending follow per follower,
 * so calling Follow first cancels any earlier one.
 */
using UnityEngine;
using System.Collections.Generic;

public class FollowUtil {
	protected FNode _followed;
	protected FNode _follower;
	static Dictionary<FNode, FollowUtil> pendings = new Dictionary<FNode, FollowUtil>();
	
	public FollowUtil() {
	}
	
	public static void Cancel(FNode follower) {
		FollowUtil follow = null;
		pendings.TryGetValue(follower, out follow);
		if(follow != null) {
			follow.Stop();
			pendings.Remove(follower);
		}
	}
	
	public void Follow(FNode follower, FNode followed) {
		Cancel(follower);
		_follower = follower;
		_followed = followed;	
		Futile.instance.SignalUpdate += HandleUpdate;
				
		pendings.Add(follower, this);
		// Places the follower right away instead of waiting for the first update signal.
		HandleUpdate();
	}
	
	protected void HandleUpdate() {
		_follower.SetPosition(_follower.container.GlobalToLocal(_followed.LocalToGlobal(Vector2.zero)));
	}
	
	protected void Stop() {
		_followed = _follower = null;
		Futile.instance.SignalUpdate -= HandleUpdate;
	}
}
