using System;
using System.Linq;
using UnityEngine;

public class GridBg : FSizedContainer
{
	/// <summary>
	/// Shifts both losanges along the layout axis in Layout, toward the centre on the left
	/// (landscape) or top (portrait), and away from the centre on the right side for the kill
	/// losange.
	/// </summary>
	public static float LOSANGE_OFFSET = 1.25f;
	
	
	
	protected FSliceSprite _bg;
	protected Grid _grid;
	protected GridBgLosangeDayNight _losangeDayNight;
	protected GridBgLosangeKills _losangeKills;
	
	protected bool currentPeace;
	/// <summary>
	/// Starts at int.MinValue, so the first Warning call with any real level counts as a level
	/// change.
	/// </summary>
	protected int currentWarningLevel = int.MinValue;
	protected float currentWarningRatio = float.MinValue;
	
	public GridBg(Grid grid)
		:base()
	{
		// The background is 60 units wider and taller than the grid it surrounds.
		_width = grid.width + 60;
		_height = grid.height + 60;
		
		_grid = grid;
		
		_losangeDayNight = new GridBgLosangeDayNight(this);
		_losangeKills = new GridBgLosangeKills(this);
		
		AddChild(_losangeDayNight);
		AddChild(_losangeKills);
	}
	
	public void Day()
	{
		_losangeDayNight.Day();
		_losangeKills.Day();
	}
	
	public FNode GetDayNightNode()
	{
		return _losangeDayNight;	
	}
	
	public FNode GetKillNode()
	{
		return _losangeKills;
	}
	
	public Vector2 GetLightSourceGlobalPos()
	{
		return _losangeDayNight.LocalToGlobal(Vector2.zero);
	}
	
	public float GetLosangesSize()
	{
		return _losangeDayNight.width;
	}
	
	public Vector2 GetScoreGlobalPos()
	{
		return _losangeKills.LocalToGlobal(Vector2.zero);
	}
	
	/// <summary>
	/// Portrait stacks the day/night losange above the grid's centre, while landscape puts it to
	/// the left and the kill losange to the right. For example, a width of 560 in landscape gives a
	/// day/night x of -560 * 0.48 + 1.25 = -267.55.
	/// </summary>
	public void Layout()
	{
		if(Main.instance.IsPortrait())
		{
			_losangeDayNight.x = 0;
			_losangeKills.x = 0;
			
			_losangeDayNight.y = _height * 0.48f - LOSANGE_OFFSET;
			
			_losangeKills.y = 285;
		}
		else
		{
			_losangeDayNight.y = 0;
			_losangeKills.y = 285;
			
			_losangeDayNight.x = -_width * 0.48f + LOSANGE_OFFSET;
			_losangeKills.x = _width * 0.5f - LOSANGE_OFFSET;
		}
	}
	
	public void Night()
	{
		_losangeDayNight.Night();
		_losangeKills.Night();
	}
	
	public void SetDayNight(bool day, float ratio, bool animated = true)
	{
		_losangeDayNight.SetDayNight(day, ratio, animated);
	}
	
	public void SetKills(int kills)
	{
		_losangeKills.SetKills(kills);
	}
	
	public void LookAdvertisement(int str)
	{
		_losangeKills.LookAdvertisement(str);
	}
	
	public float losangeAdditionalSize { get { return _losangeKills.width; } }
	
	/// <summary>
	/// Comparing squared distances orders the same way as real distances without a square root. On
	/// a tie, the day/night popup wins.
	/// </summary>
	public void Tap(FTouch touch)
	{
		// Each losange shows its own popup: the touch goes to the nearer one.
		if((touch.position - GetLightSourceGlobalPos()).sqrMagnitude <= (touch.position - GetScoreGlobalPos()).sqrMagnitude)
		{
			// if day show the countdown popin
			if(GenericProgressData.Instance.currentGameSession.dayCountdown < 0)
			{
				ContextualPopupManager.Instance.Show("<style text-scale='" + 1.25f + "'>Day</style><br/>" +
				                                        "<style>The sun sets when the grid is full.</style>",
					300, _losangeDayNight.LocalToGlobal(Vector2.zero), null, _losangeDayNight, true, 25);
			}
			else
			{
				int dayCountdown = GenericProgressData.Instance.currentGameSession.dayCountdown + 1;
				ContextualPopupManager.Instance.Show("<style text-scale='" + 1.25f + "'>Night</style><br/>" +
				                                        "<style>" + (dayCountdown == 1 ? "Last turn" : dayCountdown + " turns") + " before the sun rises.</style>",
					300, _losangeDayNight.LocalToGlobal(Vector2.zero), null, _losangeDayNight, true, 25);
			}
			return;
		}
		
		int kills = GenericProgressData.Instance.currentGameSession.kills;
		int maxKills = GenericProgressData.Instance.maxKills;
		
		string bestScore;
		
		// A session that equals the stored best is reported as the best score.
		if(maxKills > kills)
		{
			bestScore = "Your best score is " + maxKills + ".";
		}
		else
		{
			bestScore = "This is your best score.";
		}
		
		
		string warning = string.Empty;
		// Only levels 1 to 3 add a warning line. Any other level shows none.
		if(currentWarningLevel == 1)
		{
			warning = "<br/>Enemy around.";
		}
		else if(currentWarningLevel == 2)
		{
			warning = "<br/>Powerful enemy around.";
		}
		else if(currentWarningLevel == 3)
		{
			warning = "<br/>Very powerful enemy around.";
		}
		ContextualPopupManager.Instance.Show("<style text-scale='" + 1.25f + "'>" + kills + " kill" + (kills != 1 ? "s" : string.Empty) + "</style><br/>" +
			"<style>" + bestScore + warning + "</style>",
			300, _losangeKills.LocalToGlobal(Vector2.zero), null, _losangeKills, true, 25);
	}
	
	/// <summary>
	/// Returns true only when the level or the peace flag changed. A change in ratio alone updates
	/// the losanges and the sound pitch but returns false.
	/// </summary>
	public bool Warning(int lvl, bool peace, float ratio)
	{
		bool updated = false;
		
		if(lvl != currentWarningLevel)
		{
			currentWarningLevel = lvl;
			currentWarningRatio = ratio;
			
			_losangeDayNight.Warning(lvl, ratio);
			_losangeKills.Warning(lvl, ratio);
			
			// Stops the loop only when the level drops to zero or below, so the loop keeps going
			// while the level moves between positive values.
			if(currentWarningLevel <= 0)
			{
				// stop sound
				FSoundManager.StopSound("warningloop0", 0.75f);
			}
			
			// Records peace here, so the peace check below cannot also fire on the same call. A
			// level change never fades the volume.
			currentPeace = peace;
			
			updated = true;
		}
		else if(ratio != currentWarningRatio)
		{
			currentWarningRatio = ratio;
			
			_losangeDayNight.Warning(lvl, ratio);
			_losangeKills.Warning(lvl, ratio);
			
			// set sound pitch based on the ratio
			FSoundManager.ChangeDedicatedSourcePitch("warningloop0", 1 + ratio * 0.015f);
		}
		
		if(peace != currentPeace)
		{
			// fade sound volume
			if(currentWarningLevel > 0)
			{
				if(peace)
				{
					FSoundManager.FadeToSound("warningloop0", 0.3f, 0.75f);
				}
				else
				{
					FSoundManager.FadeToSound("warningloop0", 0.95f, 0.75f);
				}
			}
			
			currentPeace = peace;
			
			return true;
		}
		
		return updated;
	}
}

public class GridBgLosange : FSizedContainer
{
	protected FSprite _bg;
	protected FSprite _bgCenter;
	
	protected bool _bgCenterOn;
	
	protected GridBg _gridBg;
	
	protected Rect _hitRect;
	
	public GridBgLosange(GridBg gridBg):base()
	{
	}
	
	public virtual void Day()
	{
	}
	
	/// <summary>
	/// Converts the touch into _bg's local space and tests it against _hitRect, which must be set
	/// before this is called.
	/// </summary>
	public bool Hit(FTouch touch)
	{
		Vector2 localPos = _bg.GetLocalTouchPosition(touch);
		
		return _hitRect.Contains(localPos);
	}
	
	public virtual void Night()
	{
	}
	
	/// <summary>
	/// A level of zero or below turns the centre flag off, and any positive level turns it on. The
	/// ratio is ignored at this level.
	/// </summary>
	public virtual void Warning(int lvl, float ratio)
	{
		if(lvl <= 0)
		{
			if(_bgCenterOn)
			{
				_bgCenterOn = false;
			}
		}
		else
		{
			if(!_bgCenterOn)
			{
				_bgCenterOn = true;
			}
		}
	}
}

public class GridBgLosangeDayNight : GridBgLosange
{
	/// <summary>
	/// Keeps the displayed split away from the very ends of the sprite.
	/// </summary>
	public static float RATIO_MARGIN = 0.05f;
	
	private bool _day;
	
	protected FSplitSprite _dayNight;
	
	protected GoTween _splitRatioAnim;
	
	public GridBgLosangeDayNight(GridBg gridBg):base(gridBg)
	{
		_day = false;
		
		_dayNight = new FSplitSprite("sun");
		_dayNight.bottomColor = Color.white;
		_dayNight.topColor = Color.white;
		
		_dayNight.bottomAlpha = 0.33f;
		_dayNight.topAlpha = 1.0f;
		
		AddChild(_dayNight);
		
		// Applies the night state at once with no tween. With the margin in use, ratio 1 maps to
		// 0.95 and gives a splitRatio of 0.05.
		SetDayNight(false, 1, false);
	}
	
	protected void HandleSplitRatioAnimDone(AbstractGoTween tween)
	{
		// Clearing the reference stops a later SetDayNight call from destroying a tween that has
		// already finished.
		_splitRatioAnim = null;
	}
	
	public void SetDayNight(bool day, float ratio, bool animated = true)
	{
		if(!Config.SWIPE_MODE_THREES)
		{
			// Maps 0..1 onto 0.05..0.95, so 0 becomes 0.05 and 1 becomes 0.95.
			ratio = RATIO_MARGIN + ratio * (1.0f - 2*RATIO_MARGIN);
		}
		
		// The sprite element is swapped only when the day flag actually changes, so repeated calls
		// leave it alone.
		if(_day != day)
		{
			_day = day;
			
			if(_day)
			{
				_dayNight.SetElementByName("moon");
			}
			else
			{
				_dayNight.SetElementByName("sun");
			}
		}
		
		if(_splitRatioAnim != null)
		{
			// Destroying any running tween first keeps two tweens from fighting over splitRatio.
			_splitRatioAnim.destroy();
		}
		
		// The sprite stores the inverse of the ratio, and no tween starts when it already holds
		// that value.
		if((1 - ratio) != _dayNight.splitRatio)
		{
			if(animated)
			{
				GoTweenConfig splitTargetConfig = new GoTweenConfig();
				splitTargetConfig.floatProp("splitRatio", (1 - ratio));
				splitTargetConfig.onComplete(HandleSplitRatioAnimDone);
				
				splitTargetConfig.setEaseType(GoEaseType.ExpoOut);
				
				_splitRatioAnim = Go.to(_dayNight, 0.33f, splitTargetConfig);
			}
			else
			{
				_dayNight.splitRatio = (1 - ratio);
			}
		}
	}
}

public class GridBgLosangeKills : GridBgLosange
{
	private FIconAndLabel _kills;
	
	protected GoTween _splitRatioAnim;

	private FIconAndLabel _Advertisement;
	
	public GridBgLosangeKills(GridBg gridBg):base(gridBg)
	{
		FSprite textHoleIcon = new FSprite("holecircle");
		// A scale of 0 hides the icon, leaving only the label visible.
		textHoleIcon.scale = 0;
		
		_kills = new FIconAndLabel(textHoleIcon, 1, new FLabel("gridfont96", "0", Config.gridTextParams), 0.75f, 0.375f, _width * 0.4f);
		// Nudges the label down by 1.2% of the screen height.
		_kills.y = -Futile.screen.height * 0.012f;
		AddChild(_kills);
	}
	
	protected void HandleSplitRatioAnimDone(AbstractGoTween tween)
	{
		_splitRatioAnim = null;
	}
	public void SetKills(int kills)
	{
		_kills.text = "" + kills;
	}

	public void LookAdvertisement(int str)
	{
		// Has no effect while _Advertisement is null.
		if(_Advertisement != null)
		{
			_Advertisement.text = "" + str;
		}
	}
}
