using UnityEngine;

public class FNodeFollower : IFNodeWatcher {
	#region internal
	
	protected FNode _follower;
	protected FNode _following;
	
	#endregion internal
	
	#region private
	
	protected Vector2 _offset;
	
	#endregion private
	
	#region public
	
	public FNodeFollower( FNode follower, FNode following ) {
		_follower = follower;
		_following = following;
	
		// this will only work if the follower is always on the exact same level as the thing(s) it's following
		Vector2 followingPosition = _following.LocalToGlobal( Vector2.zero );
		Vector2 followerPosition = _follower.container.GlobalToLocal( followingPosition ); 
		// The offset is in the follower's container space and fixed at construction. For example,
		// follower at (10,5) and target origin mapping to (4,5) gives (6,0).
		_offset = _follower.GetPosition() - followerPosition;
	
		// Watch only after _offset is set, because every change applies it.
		this.Watch( _following );
	}
	
	/// <summary>
	/// Without this the follower keeps moving with the watched node.
	/// </summary>
	public virtual void Stop() {
		this.Unwatch( _following );
	}
	
	public virtual void WatchedFNodesChanged() {
		Vector2 followingPosition = _following.LocalToGlobal( Vector2.zero );
		
		_follower.SetPosition(_follower.container.GlobalToLocal(followingPosition) + _offset); 
			
	}
	#endregion public
}
