/// <summary>
/// Four door states: opened, opening, closing and closed.
/// </summary>
public enum FDoorState
{
	Opened, Opening, Closing, Closed
}
