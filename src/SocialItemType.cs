/*
 * Kinds of social score: higher is better, lower is better, incremental, or unlock.
 */
using UnityEngine;

#region Constants
public enum SocialItemType
{
	HighIsBetter, LowIsBetter, Incremental, Unlock
}
#endregion
