/// <summary>
/// Log levels in order None, Info, Warn, Error, with values 0 to 3.
/// </summary>
public enum GoLogLevel
{
	None,
	Info,
	Warn,
	Error
}
