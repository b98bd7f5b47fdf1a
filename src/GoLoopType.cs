/// <summary>
/// Loop modes: restart from the beginning, or ping-pong back and forth.
/// </summary>
public enum GoLoopType
{
	RestartFromBeginning,
	PingPong
}
