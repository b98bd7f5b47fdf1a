/// <summary>
/// Enables/disables processing of the events happened on an FNode
/// based on whether the FNode is added/removed to/from the stage.
/// </summary>
public class FNodeEnabler {
	#region private
	
	/// <summary>
	/// Connect and Disconnect are empty here, so this class switches nothing until a subclass
	/// overrides them.
	/// </summary>
	public FNodeEnabler() {
	}
	
	#endregion public
	
	#region public methods
	
	/// <summary>
	/// Start enabling/disabling the FNode
	/// </summary>
	public virtual void Connect() {
	}
	
	/// <summary>
	/// Stop enabling/disabling the FNode
	/// </summary>
	public virtual void Disconnect() {
	}
	
	#endregion public methods
}
