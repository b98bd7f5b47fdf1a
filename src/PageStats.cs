using System;


using System.Collections.Generic;

using UnityEngine;



/// <summary>
/// Statistics page: totals and current session as pseudo-HTML, each with an embedded panel of pick
/// and kill counts.
/// </summary>
public class PageStats : PageNav

{

	public PageStats ()

		: base ()

	{

	}



	protected void HandleShare (FSliceButton button)

	{

		if (!this.exiting) {

			string text = "My BoneSwiper stats ( available for iOS and Android " + PageCredits.RateUrl ("auto") + " )";

			NativeShare.Instance ().ShareScreenshotWithText (text);

		}

	}



	public override bool Layout ()

	{

		// Panels are laid out before the main text so their sizes are known when the main text
		// places them.
		foreach (FSizedContainer current in this._listContainers) {

			FSliceContainer fSliceContainer = current as FSliceContainer;

			if (fSliceContainer != null) {

				FPseudoHtmlText fPseudoHtmlText = fSliceContainer.content as FPseudoHtmlText;

				if (fPseudoHtmlText != null) {

					// Panel text is 30 narrower than the main text to leave room for the panel
					// border.
					fPseudoHtmlText.SetMaxWidth (Futile.screen.width - 50);

					fPseudoHtmlText.Layout ();

				}

				fSliceContainer.UpdateLayout ();

			}

		}

		this._pseudoHtml.SetMaxWidth (Futile.screen.width - 20);

		this._pseudoHtml.Layout ();

		float bandSize = PageNav.bandSize;

		// Adds bandSize so the last line can scroll clear of the bottom band.
		this._scrollContainer.SetContentSize (Futile.screen.width, this._pseudoHtml.height + 20 + bandSize);

		this._pseudoHtml.y = bandSize * 0.5f;

		base.Layout ();

		return false;

	}



	/// <summary>
	/// Builds one row of icons and counts for each pick dictionary, then one for enemy kills.
	/// </summary>
	protected string SessionPicksStats (GameSessionData data)

	{

		int num = 0;

		string text = string.Empty;

		// Pick keys are powers of two starting at 2; num3 becomes the largest key with a nonzero
		// count, so icons stop after the highest tier ever picked. With picks at keys 2 and 8,
		// three icons are shown (2, 4, 8), including a 0 for key 4. At least one icon always
		// appears, and at most six.
		int num2 = 2;

		int num3 = 2;

		foreach (KeyValuePair<int, int> current in data.weaponPicks) {

			if (current.Value > 0 && current.Key > num3) {

				num3 = current.Key;

			}

		}

		num = 0;

		while (num < 6) {

			text = text + "<fsprite src='" + AttackTile.ElementName (num) + "' width='32'/>";

			if (data.weaponPicks.ContainsKey (num2)) {

				text = text + string.Empty + data.weaponPicks [num2];

			} else {

				text += "0";

			}

			if (num < 5) {

				text += "   ";

			}

			num2 *= 2;

			if (num2 > num3) {

				break;

			}

			num++;

		}

		text += "<br/>";

		num2 = 2;

		num3 = 2;

		foreach (KeyValuePair<int, int> current2 in data.shieldPicks) {

			if (current2.Value > 0 && current2.Key > num3) {

				num3 = current2.Key;

			}

		}

		num = 0;

		while (num < 6) {

			text = text + "<fsprite src='" + DefenseTile.ElementName (num) + "' width='32'/>";

			if (data.shieldPicks.ContainsKey (num2)) {

				text = text + string.Empty + data.shieldPicks [num2];

			} else {

				text += "0";

			}

			if (num < 5) {

				text += "   ";

			}

			num2 *= 2;

			if (num2 > num3) {

				break;

			}

			num++;

		}

		text += "<br/>";

		num2 = 2;

		num3 = 2;

		foreach (KeyValuePair<int, int> current3 in data.foodPicks) {

			if (current3.Value > 0 && current3.Key > num3) {

				num3 = current3.Key;

			}

		}

		num = 0;

		while (num < 6) {

			text = text + "<fsprite src='" + HealthTile.ElementName (num) + "' width='32'/>";

			if (data.foodPicks.ContainsKey (num2)) {

				text = text + string.Empty + data.foodPicks [num2];

			} else {

				text += "0";

			}

			if (num < 5) {

				text += "   ";

			}

			num2 *= 2;

			if (num2 > num3) {

				break;

			}

			num++;

		}

		text += "<br/>";

		// Enemy keys are 1000 plus the enemy index. Starting at 1001 means at least two enemies
		// are always listed, unless an entry with a positive count has a key of 1000 or less.
		num3 = 1001;

		foreach (KeyValuePair<int, int> current4 in data.enemyKills) {

			if (current4.Value > 0 && current4.Key > num3) {

				num3 = current4.Key;

			}

		}

		num = 0;

		while (num < 6) {

			string str = text;

			text = str + "<fsprite src='enemy" + num + "_health0' width='32'/>";

			if (data.enemyKills.ContainsKey (1000 + num)) {

				text = text + string.Empty + data.enemyKills [1000 + num];

			} else {

				text += "0";

			}

			// The separator comes after this check, so no trailing spaces follow the last enemy.
			if (1000 + num >= num3) {

				break;

			}

			text += "   ";

			num++;

		}

		text += "<br/>";

		return "<style>" + text + "</style>";

	}



	public override void Start ()

	{

		base.Start ();

		this.SetupRightButton ("Share", HandleShare);

		this._listContainers = new List<FSizedContainer> ();

		string text = string.Empty;

		string text2 = "<style text-color='#CCCCCC'>";

		string text3 = "<style text-color='#FFFFFF'>";

		string text4 = text;

		// A zero-width empty sprite of band height pushes the first line below the top band.
		text = text4 + "<fsprite src='empty' width='0' height='" + PageNav.bandSize + "'/><br/>" + text2;

		double playDuration = GenericProgressData.Instance.playDuration;

		TimeSpan timeSpan = TimeSpan.FromSeconds (playDuration);

		// Hours computed by hand, so durations over a day do not wrap as TimeSpan.Hours would. For
		// 90061 s: 90061 - 1 - 60 = 90000, and 90000 / 3600 = 25 hours.
		int num = (int)((playDuration - (double)timeSpan.Seconds - 60 * timeSpan.Minutes) / 3600);

		string text5 = string.Format ("{0:D1}h:{1:D2}m:{2:D2}s", num, timeSpan.Minutes, timeSpan.Seconds);

		GameSessionData globalGameSessionData = GenericProgressData.Instance.GetGlobalGameSessionData ();

		text4 = text;

		// sessionId appears to be zero-based, so 1 is added before display and pluralisation.
		text = string.Concat (new object[] {

			text4,

            "<style text-scale='",

            1.25f,

            "'>Total</style><br/><br/>",

			"Play duration ", text3, text5, "</style>   Played ", text3, GenericProgressData.Instance.sessionId + 1, " session", (GenericProgressData.Instance.sessionId + 1 == 1) ? string.Empty : "s", "</style>   Killed ", text3, globalGameSessionData.kills, " skeleton", (globalGameSessionData.kills == 1) ? string.Empty : "s", "</style><br/>Best score ", text3, GenericProgressData.Instance.maxKills, " kill", (GenericProgressData.Instance.maxKills == 1) ? string.Empty : "s", "</style>"

		});

		if (globalGameSessionData.rewindCount > 0) {

			text4 = text;

			text = string.Concat (new string[] {

				text4,

				"   Rewinded ",

				text3,

				Main.GetNTimes (globalGameSessionData.rewindCount),

				"</style>"

			});

		}

		text += "<br/>";

		FPseudoHtmlText fPseudoHtmlText = new FPseudoHtmlText ("helvetica48", this.SessionPicksStats (globalGameSessionData), Config.pseudoHtmlTextParams, new List<FSizedContainer> (), Futile.screen.width - 50, PseudoHtmlTextAlign.left, 1, this);

		FSliceContainer fSliceContainer = new FSliceContainer (fPseudoHtmlText, "button_bg_down", 20) {

			tag = 1

		};

		this._listContainers.Add (fSliceContainer);

		// The tag must match the tag set on the container added just above, or the panel will not
		// be placed.
		text += "<fcontainer tag='1'/>";

		GameSessionData currentGameSession = GenericProgressData.Instance.currentGameSession;

		playDuration = currentGameSession.endingPlayDuration - currentGameSession.startingPlayDuration;

		timeSpan = TimeSpan.FromSeconds (playDuration);

		num = (int)((playDuration - (double)timeSpan.Seconds - 60 * timeSpan.Minutes) / 3600);

		text5 = string.Format ("{0:D1}h:{1:D2}m:{2:D2}s", num, timeSpan.Minutes, timeSpan.Seconds);

		text4 = text;

		text = string.Concat (new object[] {

			text4,

            "<br/><br/><br/><style text-scale='",

            1.25f,

            "'>Current session</style><br/><br/>",

			"Play duration ", text3, text5, "</style>   Killed ", text3, currentGameSession.kills, " skeleton", (currentGameSession.kills == 1) ? string.Empty : "s", "</style>"

		});

		if (currentGameSession.rewindCount > 0) {

			text4 = text;

			text = string.Concat (new string[] {

				text4,

				"   Rewinded ",

				text3,

				Main.GetNTimes (currentGameSession.rewindCount),

				"</style>"

			});

		}

		text += "<br/>";

		fPseudoHtmlText = new FPseudoHtmlText ("helvetica48", this.SessionPicksStats (currentGameSession), Config.pseudoHtmlTextParams, new List<FSizedContainer> (), Futile.screen.width - 50, PseudoHtmlTextAlign.left, 1, this);

		fSliceContainer = new FSliceContainer (fPseudoHtmlText, "button_bg_down", 20) {

			tag = 2

		};

		this._listContainers.Add (fSliceContainer);

		text += "<fcontainer tag='2'/></style>";

		// The container list is passed here so the fcontainer tags can resolve to the two panels.
		this._pseudoHtml = new FPseudoHtmlText ("helvetica48", text, Config.pseudoHtmlTextParams, this._listContainers, Futile.screen.width - 20, PseudoHtmlTextAlign.center, 1, this);

		this._scrollContainer.contentContainer.AddChild (this._pseudoHtml);

		this._title.text = "Statistics";

	}

}
