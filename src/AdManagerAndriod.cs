using UnityEngine;
public class AdManagerAndriod  {
	
	/// <summary>
	/// The current Android activity. It stays null until InitSDK runs on Android.
	/// </summary>
	public static  AndroidJavaObject activity ;
	
	public static void InitSDK ()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			activity = player.GetStatic<AndroidJavaObject>("currentActivity");
		}
	}
	public static void ShowAds ()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			  // Calls the activity's Java method showAds. If InitSDK has not run, activity is null and
			  // this throws.
			  activity.Call("showAds"); 
		}
	}
}
