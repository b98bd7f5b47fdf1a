/// <summary>
/// Character kinds with explicit values: NotUsed -1, None 0, GoodGuy 1, BadGuy 2.
/// </summary>
public enum CharacterDataSkills
{
	NotUsed = -1,
	GoodGuy = 1,
	None = 0,
	BadGuy = 2,
}
