/// <summary>
/// Visual styles for attack motion streaks, in colored and particle variants.
/// </summary>
public enum AttackMotionStreakType
{
	White,
	WhiteParticles,
	Fire,
	FireParticles,
	Boom,
	Poison,
	PoisonParticles,
	Heal,
	Black,
	BlackParticles,
	Arrow,
	Red,
	RedArrow,
	BloodParticles,
	RedParticles,
	PinkParticles,
}
