/// <summary>
/// Holds static path strings for web requests, such as "/game/login" and "/buyGameItem".
/// </summary>
public class UIURLDefs
{
	public UIURLDefs()
	{
		
	}
	
	//网站自判登录
	public static string GetUserInfo = "/game/login";
	//购物
	public static string BuyGameItem = "/buyGameItem";
	//购物
	public static string RandomCoupons = "/randomCoupons";
    public static string updateEveryDayTask = "/updateEveryDayTask";
}
