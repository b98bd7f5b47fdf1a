/// <summary>
/// Weather grades with explicit values: Good 0, Medium 1, Bad 2.
/// </summary>
public enum WeatherType
{
	Good = 0,
	Medium = 1,
	Bad = 2
}
