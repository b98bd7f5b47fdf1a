/// <summary>
/// Page identifiers with explicit values running in order from None 0 to NotUsed 15.
/// </summary>
public enum PageType
{
	None = 0,
	Page = 1,
	PageTitle = 2,
	PagePickHero = 3,
	PagePickTeamMate = 4,
	PageShop = 5,
	PageOptions = 6,
	PageGame = 7,
	PageCredits = 8,
	PageGameOver = 9,
	PageLevelProgression = 10,
	PageWaitLives = 11,
	PageStats = 12,
	PageSessionStats = 13,
	PageTest = 14,
	NotUsed = 15
}
