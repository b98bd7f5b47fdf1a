/// <summary>
/// Label alignment options: center, left, right or custom.
/// </summary>
public enum FLabelAlignment
{
	Center,
	Left,
	Right,
	Custom
}
