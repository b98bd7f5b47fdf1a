/// <summary>
/// Moon phases with values 0 to 2: last quarter, first quarter and full.
/// </summary>
public enum MoonType
{
    LastQuarter = 0,
    FirstQuarter = 1,
    Full = 2
}
