/// <summary>
/// Plain record of two int keys, first and second, and a float amount.
/// </summary>
public class FKerningInfo
{
	public int first;

	public int second;

	public float amount;
}
