/// <summary>
/// Sides where the info can be placed: left, right, top or bottom.
/// </summary>
public enum FInfoPosition
{
	Left, Right, Top, Bottom
}
