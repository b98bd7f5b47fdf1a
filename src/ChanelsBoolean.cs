/*
 * Combines named channels with OR: the value is true while at least one channel is set, and a
 * channel's presence in the dictionary marks it as set.
 */
using System.Collections.Generic;

public class ChanelsBoolean
{
	protected bool _value;
	protected Dictionary<string,bool> _chanels = new Dictionary<string, bool>();
	
	public ChanelsBoolean()
	{
		
	}
	
	public bool ChanelValue(string chanel)
	{
		// Keys are only kept for channels set to true, so presence alone gives the channel's
		// value.
		return _chanels.ContainsKey (chanel);
	}
	
	public bool SetChanel(string chanel,bool value)
	{
		if (value) {
			_chanels[chanel] = true;
			_value = true;
		} else {
			_chanels.Remove (chanel);
			// Clearing a channel that was never set still recomputes the value from the remaining
			// count.
			_value = _chanels.Count > 0;
		}
		return _value;
	}

	public bool value
	{
		get{
			return _value;
		}
	}
}
