/*
 * Shows player statistics on the navigation frame. Start calls the base Start first, because it
 * uses the scroll container and title created there. It then builds one pseudo-HTML text with two
 * sections, all-time totals and the current session. Each section embeds a framed box, tagged 1 or
 * 2, holding rows of icons and counts made by SessionPicksStats. Layout rewraps the boxes and the
 * main text to the screen width and sizes the scrollable area to fit. A Share button shares a
 * screenshot with a caption.
 */
using System;


using System.Collections.Generic;

using UnityEngine;



public class PageStats : PageNav

{

	public PageStats ()

		: base ()

	{

	}



	protected void HandleShare (FSliceButton button)

	{

		// While the page is already exiting, pressing Share does nothing.
		if (!this.exiting) {

			string text = "My BoneSwiper stats ( available for iOS and Android " + PageCredits.RateUrl ("auto") + " )";

			NativeShare.Instance ().ShareScreenshotWithText (text);

		}

	}



	public override bool Layout ()

	{

		// Boxes are laid out before the main text that embeds them, so the main text sees their
		// updated sizes.
		foreach (FSizedContainer current in this._listContainers) {

			FSliceContainer fSliceContainer = current as FSliceContainer;

			if (fSliceContainer != null) {

				FPseudoHtmlText fPseudoHtmlText = fSliceContainer.content as FPseudoHtmlText;

				if (fPseudoHtmlText != null) {

					fPseudoHtmlText.SetMaxWidth (Futile.screen.width - 50);

					fPseudoHtmlText.Layout ();

				}

				fSliceContainer.UpdateLayout ();

			}

		}

		this._pseudoHtml.SetMaxWidth (Futile.screen.width - 20);

		this._pseudoHtml.Layout ();

		float bandSize = PageNav.bandSize;

		// Content height adds 20 plus one band to the text height: text 900 high with bandSize 35
		// gives 955.
		this._scrollContainer.SetContentSize (Futile.screen.width, this._pseudoHtml.height + 20 + bandSize);

		this._pseudoHtml.y = bandSize * 0.5f;

		base.Layout ();

		return false;

	}



	protected string SessionPicksStats (GameSessionData data)

	{

		int iconIndex = 0;

		string text = string.Empty;

		// Pick keys are powers of two starting at 2; highestKey becomes the largest key with a nonzero
		// count, so icons stop after the highest tier ever picked. With picks at keys 2 and 8,
		// three icons are shown (2, 4, 8), including a 0 for key 4. At least one icon always
		// appears, and at most six.
		int pickKey = 2;

		int highestKey = 2;

		foreach (KeyValuePair<int, int> pick in data.weaponPicks) {

			if (pick.Value > 0 && pick.Key > highestKey) {

				highestKey = pick.Key;

			}

		}

		iconIndex = 0;

		while (iconIndex < 6) {

			// Icon index i is paired with key 2 to the power i+1: index 0 with 2, index 2 with 8.
			// A missing key prints 0.
			text = text + "<fsprite src='" + AttackTile.ElementName (iconIndex) + "' width='32'/>";

			if (data.weaponPicks.ContainsKey (pickKey)) {

				text = text + string.Empty + data.weaponPicks [pickKey];

			} else {

				text += "0";

			}

			// Separators follow only the first five icons.
			if (iconIndex < 5) {

				text += "   ";

			}

			pickKey *= 2;

			if (pickKey > highestKey) {

				break;

			}

			iconIndex++;

		}

		text += "<br/>";

		pickKey = 2;

		highestKey = 2;

		foreach (KeyValuePair<int, int> pick in data.shieldPicks) {

			if (pick.Value > 0 && pick.Key > highestKey) {

				highestKey = pick.Key;

			}

		}

		iconIndex = 0;

		while (iconIndex < 6) {

			text = text + "<fsprite src='" + DefenseTile.ElementName (iconIndex) + "' width='32'/>";

			if (data.shieldPicks.ContainsKey (pickKey)) {

				text = text + string.Empty + data.shieldPicks [pickKey];

			} else {

				text += "0";

			}

			if (iconIndex < 5) {

				text += "   ";

			}

			pickKey *= 2;

			if (pickKey > highestKey) {

				break;

			}

			iconIndex++;

		}

		text += "<br/>";

		pickKey = 2;

		highestKey = 2;

		foreach (KeyValuePair<int, int> pick in data.foodPicks) {

			if (pick.Value > 0 && pick.Key > highestKey) {

				highestKey = pick.Key;

			}

		}

		iconIndex = 0;

		while (iconIndex < 6) {

			text = text + "<fsprite src='" + HealthTile.ElementName (iconIndex) + "' width='32'/>";

			if (data.foodPicks.ContainsKey (pickKey)) {

				text = text + string.Empty + data.foodPicks [pickKey];

			} else {

				text += "0";

			}

			if (iconIndex < 5) {

				text += "   ";

			}

			pickKey *= 2;

			if (pickKey > highestKey) {

				break;

			}

			iconIndex++;

		}

		text += "<br/>";

		// Kill keys are 1000 plus the enemy index. Starting at 1001 means the first two enemies
		// always show, even with no kills. With kills under key 1003, icons 1000 to 1003 appear,
		// at most six.
		highestKey = 1001;

		foreach (KeyValuePair<int, int> kill in data.enemyKills) {

			if (kill.Value > 0 && kill.Key > highestKey) {

				highestKey = kill.Key;

			}

		}

		iconIndex = 0;

		while (iconIndex < 6) {

			text = text + "<fsprite src='enemy" + iconIndex + "_health0' width='32'/>";

			if (data.enemyKills.ContainsKey (1000 + iconIndex)) {

				text = text + string.Empty + data.enemyKills [1000 + iconIndex];

			} else {

				text += "0";

			}

			// The row stops at the highest key before the separator is added, so this row never
			// ends in spaces.
			if (1000 + iconIndex >= highestKey) {

				break;

			}

			text += "   ";

			iconIndex++;

		}

		text += "<br/>";

		// Each of the four rows ends with a line break, and the whole text is wrapped in one style
		// tag.
		return "<style>" + text + "</style>";

	}



	public override void Start ()

	{

		base.Start ();

		this.SetupRightButton ("Share", HandleShare);

		this._listContainers = new List<FSizedContainer> ();

		string text = string.Empty;

		string greyStyle = "<style text-color='#CCCCCC'>";

		string whiteStyle = "<style text-color='#FFFFFF'>";

		// An empty sprite as tall as a band reserves room under the top band. The grey style
		// opened here stays open until the end of Start.
		text = text + "<fsprite src='empty' width='0' height='" + PageNav.bandSize + "'/><br/>" + greyStyle;

		double playDuration = GenericProgressData.Instance.playDuration;

		TimeSpan timeSpan = TimeSpan.FromSeconds (playDuration);

		// Hours are the seconds left after removing minutes and seconds, divided by 3600, so days
		// fold into hours. For 90000 seconds this gives 25, shown as 25h:00m:00s.
		int hours = (int)((playDuration - (double)timeSpan.Seconds - 60 * timeSpan.Minutes) / 3600);

		string duration = string.Format ("{0:D1}h:{1:D2}m:{2:D2}s", hours, timeSpan.Minutes, timeSpan.Seconds);

		GameSessionData globalGameSessionData = GenericProgressData.Instance.GetGlobalGameSessionData ();

		// The session count is sessionId + 1, and each noun drops its "s" when the count is
		// exactly 1.
		text = string.Concat (new object[] {

			text,

            "<style text-scale='",

            1.25f,

            "'>Total</style><br/><br/>",

			"Play duration ", whiteStyle, duration, "</style>   Played ", whiteStyle, GenericProgressData.Instance.sessionId + 1, " session", (GenericProgressData.Instance.sessionId + 1 == 1) ? string.Empty : "s", "</style>   Killed ", whiteStyle, globalGameSessionData.kills, " skeleton", (globalGameSessionData.kills == 1) ? string.Empty : "s", "</style><br/>Best score ", whiteStyle, GenericProgressData.Instance.maxKills, " kill", (GenericProgressData.Instance.maxKills == 1) ? string.Empty : "s", "</style>"

		});

		if (globalGameSessionData.rewindCount > 0) {

			text = string.Concat (new string[] {

				text,

				"   Rewinded ",

				whiteStyle,

				Main.GetNTimes (globalGameSessionData.rewindCount),

				"</style>"

			});

		}

		text += "<br/>";

		FPseudoHtmlText fPseudoHtmlText = new FPseudoHtmlText ("helvetica48", this.SessionPicksStats (globalGameSessionData), Config.pseudoHtmlTextParams, new List<FSizedContainer> (), Futile.screen.width - 50, PseudoHtmlTextAlign.left, 1, this);

		// The box's tag must match the number in the fcontainer token that follows.
		FSliceContainer fSliceContainer = new FSliceContainer (fPseudoHtmlText, "button_bg_down", 20) {

			tag = 1

		};

		this._listContainers.Add (fSliceContainer);

		text += "<fcontainer tag='1'/>";

		GameSessionData currentGameSession = GenericProgressData.Instance.currentGameSession;

		// Session duration is its ending minus its starting play duration.
		playDuration = currentGameSession.endingPlayDuration - currentGameSession.startingPlayDuration;

		timeSpan = TimeSpan.FromSeconds (playDuration);

		hours = (int)((playDuration - (double)timeSpan.Seconds - 60 * timeSpan.Minutes) / 3600);

		duration = string.Format ("{0:D1}h:{1:D2}m:{2:D2}s", hours, timeSpan.Minutes, timeSpan.Seconds);

		text = string.Concat (new object[] {

			text,

            "<br/><br/><br/><style text-scale='",

            1.25f,

            "'>Current session</style><br/><br/>",

			"Play duration ", whiteStyle, duration, "</style>   Killed ", whiteStyle, currentGameSession.kills, " skeleton", (currentGameSession.kills == 1) ? string.Empty : "s", "</style>"

		});

		if (currentGameSession.rewindCount > 0) {

			text = string.Concat (new string[] {

				text,

				"   Rewinded ",

				whiteStyle,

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

		// Passing _listContainers lets the tags 1 and 2 in the text resolve to the two boxes.
		this._pseudoHtml = new FPseudoHtmlText ("helvetica48", text, Config.pseudoHtmlTextParams, this._listContainers, Futile.screen.width - 20, PseudoHtmlTextAlign.center, 1, this);

		// Added to the scroll content, so it scrolls under the fixed bands.
		this._scrollContainer.contentContainer.AddChild (this._pseudoHtml);

		this._title.text = "Statistics";

	}

}
