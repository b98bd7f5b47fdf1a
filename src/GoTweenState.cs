/// <summary>
/// Tween lifecycle states: running, paused, complete and destroyed.
/// </summary>
public enum GoTweenState
{
	Running,
	Paused,
	Complete,
	Destroyed
}
