/*
 * Forwards ad SDK setup, loading and display to native functions linked into the iOS player; each
 * wrapper checks the platform, so on any other platform these calls do nothing.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class AdManager{
	
	[DllImport ("__Internal")] private static extern void adsSDKInit ();
	[DllImport ("__Internal")] private static extern void adsSDKLoad ();
	[DllImport ("__Internal")] private static extern void adsSDKShow ();	

	public static void InitSDK ()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			adsSDKInit ();
		}
		
	}
	
	public static void LoadAds ()
	{

		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			adsSDKLoad ();
		}
	}

	public static void ShowAds ()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			adsSDKShow ();
		}
	}
	
}
