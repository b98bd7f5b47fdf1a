/// <summary>
/// Constant identifier strings for five achievements and one kills leaderboard; because they are
/// const, they can be used as switch case labels.
/// </summary>
public static class GPGSIds {
	public const string achievement_a1 = "ACHIEVEMENT_A1_ID";
	public const string achievement_a2 = "ACHIEVEMENT_A2_ID";
	public const string achievement_a3 = "ACHIEVEMENT_A3_ID";
	public const string achievement_a4 = "ACHIEVEMENT_A4_ID";
	public const string achievement_a5 = "ACHIEVEMENT_A5_ID";
	public const string leaderboard_kills = "LEADERBOARD_KILLS_ID";
}
