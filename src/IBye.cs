/// <summary>
/// Contract with a single parameterless Bye method.
/// </summary>
public interface IBye
{
	void Bye();
}
