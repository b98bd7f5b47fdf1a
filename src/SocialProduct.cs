/*
 * A social action such as follow or rate that opens a link and grants credits, with its completion
 * stored in PlayerPrefs under keys built from the title and expiring after 30 days.
 */
using UnityEngine;

public class SocialProduct
{
	public string 	title;					
	public string 	actionUrl;
	public int 		reward;
	public string 	confirmMessage;

	public bool isDone
	{
		get {
		// Done needs the flag set to 1 and, if a timestamp exists, an age under 30 days (2,592,000
		// seconds).
		if (!PlayerPrefs.HasKey("soc_" + title))
			return false;
		if (PlayerPrefs.GetInt("soc_" + title) != 1)
			return false;
		if (PlayerPrefs.HasKey("soc_time_" + title)){
			float tLast = PlayerPrefs.GetFloat("soc_time_" + title);
			float tNow = (float)TimeUtils.DateTimeToUnixTimestamp();
			if (tNow - tLast > 60*60*24*30)
				return false;
			}
		return true;
		}	
	}

	public SocialProduct( string title_, string actionUrl_, int reward_, string confirmMessage_ )
	{
		title 			= title_;
		actionUrl 		= actionUrl_;
		reward 			= reward_;
		confirmMessage 	= confirmMessage_;
	}

	public void DoAction()
	{
		if (!isDone)
		{
			PlayerPrefs.SetInt("soc_" + title, 1);
			PlayerPrefs.SetFloat("soc_time_" + title, (float)TimeUtils.DateTimeToUnixTimestamp());
			// Awarding also restamps the time, so the reward can be earned again after 30 days.
			ProductsManager.Instance.AddCredits(reward);
		}

		Application.OpenURL(actionUrl);
	}

	public string RewardOrDoneText( string currencySingular = "credit", string currencyPlurar = "credits" )
	{
		if ( isDone )
			return "Done";

		// reward 1 gives "+1 credit", 3 gives "+3 credits".
		return "+" + reward + " " + (reward != 1 ? currencyPlurar : currencySingular);
	}
}
