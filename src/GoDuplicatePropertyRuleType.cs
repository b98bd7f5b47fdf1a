/// <summary>
/// Rules for a duplicate property: do nothing, remove the running one, or skip the new one.
/// </summary>
public enum GoDuplicatePropertyRuleType
{
	None,
	RemoveRunningProperty,
	DontAddCurrentProperty
}
