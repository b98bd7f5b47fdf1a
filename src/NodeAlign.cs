/// <summary>
/// Nine anchor alignments plus NONE; CENTER is 0, the default value.
/// </summary>
public enum NodeAlign
{
	CENTER,
	LEFT,
	RIGHT,
	TOP,
	BOTTOM,
	TOPLEFT,
	TOPRIGHT,
	BOTTOMLEFT,
	BOTTOMRIGHT,
	NONE
}
