/// <summary>
/// Per-node animation state that FInfoStack keeps parallel to each displayed node.
/// </summary>
public class FInfoStackData
{
	public float yGoalModifier { get; set; }
	public float delay;
	public float duration;
	public bool goingAway;
	
	public float yGoal;
}
