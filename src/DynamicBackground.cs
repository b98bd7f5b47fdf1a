/*
 * Builds layered scenery of sky, stars, sun or moon, clouds, four parallax strips and a ground
 * strip, and keeps it in step with a day progress, a weather setting and a dungeon mode. Setting
 * dayProgress pushes the value to the sky, stars and clouds. It then recolours the storm clouds
 * from the sky, moves the sun or moon along its arc and tints the strips and ground. Scroll raises
 * a target offset and subscribes HandleUpdate to the Futile update signal until the ground has
 * eased to it. Resize sizes everything to the screen, and the constructor calls it last.
 */
using UnityEngine;
using System;

public class DynamicBackground : FContainer {
	protected FSprite _badCloudLeft;
	protected GoTween _badCloudLeftAnim;
	/// <summary>
	/// Endless ping-pong bob of the left storm cloud; it is rebuilt by every Resize and destroyed
	/// on removal from the stage.
	/// </summary>
	protected GoTweenChain _badCloudLeftOscilAnim;
	protected Vector2 _badCloudLeftSize;
	protected FSprite _badCloudRight;
	protected GoTween _badCloudRightAnim;
	protected GoTweenChain _badCloudRightOscilAnim;
	protected Vector2 _badCloudRightSize;
	protected Clouds _clouds;
	protected float _dayProgress;
	protected FSprite _dungeonWall;
	/// <summary>
	/// The four strips in back-to-front order; Resize adjusts entries 0, 1 and 3 by index, so the
	/// list must keep this count and order.
	/// </summary>
	protected System.Collections.Generic.List<FEndlessScroll> _endlessScrollBgs;
	protected FRepeatSprite _ground;
	/// <summary>
	/// This intermediate offset chases _groundScrollXGoal at a fixed rate, and the ground's own
	/// scrollX then eases toward it.
	/// </summary>
	protected float _groundScrollX;
	protected float _groundScrollXGoal;
	private float _h;
	protected bool _modeDungeon;
	protected FContainer _overClouds;
	protected FContainer _overSky;
	protected ColorPath _planColorPath;
	protected Page _root;
	protected DynamicSky _sky;
	protected FSpriteWithAura _spriteMoon;
	protected FSpriteWithAura _spriteSun;
	protected FSprite _spriteSunMoonOver;
	protected DynamicStars _stars;
	/// <summary>
	/// True while HandleUpdate is subscribed; it keeps StartUpdating and StopUpdating from adding
	/// or removing the handler twice.
	/// </summary>
	protected bool _updating;
	private float _w;
	protected WeatherType _weather;
	public static float DAY_NIGHT_FRONTIER = 0.6f;
	public static float MOON_PROGRESS_LIMIT = 0.55f;
	public static float SCROLL_SCORE_RATIO = 5f;
	public static float SUN_PROGRESS_LIMIT = 0.45f;
	public bool dayProgressAnimated;

	public DynamicBackground(float w, float h, Page page, bool showDecor = true) {
		Color[] palette = new Color[5] {
			new Color(0.9019608f, 0.9019608f, 0.8235294f),
			new Color(1f, 1f, 1f),
			new Color(1f, 0.9607843f, 1f),
			new Color(0.1960784f, 0.2745098f, 0.4705882f),
			new Color(0.1960784f, 0.2745098f, 0.4705882f)
		};
		_planColorPath = new ColorPath(palette);
		dayProgressAnimated = true;
		_root = page;
		_sky = new DynamicSky("Atlases/bg0_White");
		AddChild(_sky);
		_stars = new DynamicStars();
		AddChild(_stars);
		_overSky = new FContainer();
		AddChild(_overSky);
		_clouds = new Clouds(4);
		AddChild(_clouds);
		_badCloudLeft = new FSprite("nuages/nuage5");
		_badCloudRight = new FSprite("nuages/nuage6");
		// Storm clouds start hidden; BadCloudsIn shows them when the weather turns bad.
		bool visible = false;
		_badCloudRight.isVisible = visible;
		_badCloudLeft.isVisible = visible;
		AddChild(_badCloudRight);
		AddChild(_badCloudLeft);
		_overClouds = new FContainer();
		AddChild(_overClouds);
		_endlessScrollBgs = new System.Collections.Generic.List<FEndlessScroll>();
		// Each strip is built and listed even when showDecor is false, so resizing, scrolling and
		// tinting still work on it; only adding it to the display is skipped.
		FEndlessScroll plane = new FEndlessScroll(0.15f, w, new System.Collections.Generic.List<string> {
			"plan3_1",
			"plan3_2"
		}, -20f, 200f, 0.8f, 1f);
		if (showDecor) {
			AddChild(plane);
		}
		_endlessScrollBgs.Add(plane);
		plane = new FEndlessScroll(0.3f, w, new System.Collections.Generic.List<string> {
			"plan2_1",
			"plan2_2"
		}, -20f, 100f, 0.8f, 1f);
		if (showDecor) {
			AddChild(plane);
		}
		_endlessScrollBgs.Add(plane);
		plane = new FEndlessScroll(0.5f, w, new System.Collections.Generic.List<string> {
			"donjon1",
			"donjon2",
			"donjon3"
		}, 200f, 5000f, 0.5f, 0.9f);
		if (showDecor) {
			AddChild(plane);
		}
		_endlessScrollBgs.Add(plane);
		plane = new FEndlessScroll(0.85f, w, new System.Collections.Generic.List<string> {
			"arbres1",
			"arbres2",
			"arbres3"
		}, -20f, 80f, 0.8f, 1f);
		if (showDecor) {
			AddChild(plane);
		}
		_endlessScrollBgs.Add(plane);
		_ground = new FRepeatSprite("Images/sol", 512f, 49f);
		if (showDecor) {
			AddChild(_ground);
		}
		// The dungeon wall is created by Resize, which needs the strips and ground above to exist
		// already.
		_dungeonWall = null;
		Resize(w, h);
	}

	public void BadCloudsIn() {
		// A slide in progress is replaced rather than stacked. The result is true whenever either
		// tween field is set, and only HandleBadCloudOut clears those fields, so a finished
		// slide-in also counts.
		bool wasAnimating = CancelBadCloudsAnims();
		bool visible = true;
		_badCloudRight.isVisible = visible;
		_badCloudLeft.isVisible = visible;
		// From rest, each cloud is parked just past its screen edge; with width 1024 and a
		// 400-wide cloud, the left one sits at x=-712, its right edge at -512.
		if (!wasAnimating) {
			_badCloudLeft.x = (-_w - _badCloudLeftSize.x) * 0.5f;
			_badCloudRight.x = (_w + _badCloudRightSize.x) * 0.5f;
		}
		// The target centre puts the cloud's outer edge on the screen edge: (-1024+400)/2 = -312
		// leaves the left edge at -512.
		GoTweenConfig goTweenConfig = new GoTweenConfig().floatProp("x", (-_w + _badCloudLeftSize.x) * 0.5f);
		goTweenConfig.setEaseType(GoEaseType.ExpoOut);
		// Only a fresh entrance waits one second; an interrupted slide turns around at once from
		// where it is.
		if (!wasAnimating) {
			goTweenConfig.setDelay(1f);
		}
		_badCloudLeftAnim = Go.to(_badCloudLeft, 1.2f, goTweenConfig);
		GoTweenConfig goTweenConfig2 = new GoTweenConfig().floatProp("x", (_w - _badCloudRightSize.x) * 0.5f);
		goTweenConfig2.setEaseType(GoEaseType.ExpoOut);
		if (!wasAnimating) {
			goTweenConfig2.setDelay(1f);
		}
		_badCloudRightAnim = Go.to(_badCloudRight, 1.2f, goTweenConfig2);
	}

	public void BadCloudsOut() {
		// Hidden clouds are left alone, so calling this with nothing shown starts no tweens.
		if (_badCloudLeft.isVisible) {
			// Only the left tween carries the completion handler, which hides and forgets both
			// clouds; both slides last 1.2 s.
			GoTweenConfig config = new GoTweenConfig().floatProp("x", (-_w - _badCloudLeftSize.x) * 0.5f).onComplete(HandleBadCloudOut);
			config.setEaseType(GoEaseType.ExpoIn);
			_badCloudLeftAnim = Go.to(_badCloudLeft, 1.2f, config);
		}
		if (_badCloudRight.isVisible) {
			GoTweenConfig config2 = new GoTweenConfig().floatProp("x", (_w + _badCloudRightSize.x) * 0.5f);
			config2.setEaseType(GoEaseType.ExpoIn);
			_badCloudRightAnim = Go.to(_badCloudRight, 1.2f, config2);
		}
	}

	/// <summary>
	/// Destroys any storm-cloud slide tweens and reports whether either field was set; it does not
	/// clear the fields.
	/// </summary>
	protected bool CancelBadCloudsAnims() {
		bool cancelled = false;
		if (_badCloudLeftAnim != null) {
			_badCloudLeftAnim.destroy();
			cancelled = true;
		}
		if (_badCloudRightAnim != null) {
			_badCloudRightAnim.destroy();
			cancelled = true;
		}
		return cancelled;
	}

	public virtual void Flash(float duration, Color startBottomColor, Color startTopColor) {
		_sky.Flash(duration, startBottomColor, startTopColor);
	}

	public virtual void FlashBlack() {
		_sky.FlashBlack();
	}

	public virtual void FlashRed() {
		_sky.FlashRed();
	}

	/// <summary>
	/// In dungeon mode the sky is hidden, so the wall is flashed instead.
	/// </summary>
	public virtual void FlashWhite() {
		if (_modeDungeon) {
			FxUtils.Flash(_dungeonWall, new Color(1f, 1f, 1f));
		} else {
			_sky.FlashWhite();
		}
	}

	public virtual float dayProgress {
		get {
			return _dayProgress;
		}
		set {
			// An equal value skips all work, including the recolouring below.
			if (value == _dayProgress) {
				return;
			}
			// Stored as given, while the sky and stars wrap their own copies into 0 to 1.
			_dayProgress = value;
			_sky.dayProgress = value;
			_stars.dayProgress = value;
			_clouds.dayProgress = value;
			// Runs after the sky update because it reads the sky's new top colour.
			UpdateBadCloudsColor();
			// dayProgressAnimated decides whether the sun or moon glides to its new arc position
			// or jumps there.
			UpdateSunMoonCycle(dayProgressAnimated, false);
			UpdatePlansColors();
		}
	}

	public void HandleBadCloudOut(AbstractGoTween tween) {
		bool visible = false;
		_badCloudRight.isVisible = visible;
		_badCloudLeft.isVisible = visible;
		// Clearing both fields lets the next BadCloudsIn start from off-screen with its one-second
		// delay.
		_badCloudLeftAnim = _badCloudRightAnim = null;
	}

	public override void HandleRemovedFromStage() {
		// The bobbing chains loop without end, so they are destroyed here; the slide tweens are
		// not touched.
		if (_badCloudLeftOscilAnim != null) {
			_badCloudLeftOscilAnim.destroy();
		}
		if (_badCloudRightOscilAnim != null) {
			_badCloudRightOscilAnim.destroy();
		}
		base.HandleRemovedFromStage();
	}

	protected void HandleUpdate() {
		// The intermediate offset advances 400 units per second and is clamped at the goal. Once
		// it has arrived, updating stops when the ground is within 0.5 of the goal.
		if (_groundScrollX < _groundScrollXGoal) {
			_groundScrollX += Time.deltaTime * 400f;
			if (_groundScrollX >= _groundScrollXGoal) {
				_groundScrollX = _groundScrollXGoal;
			}
		} else if (_ground.scrollX >= _groundScrollXGoal - 0.5f) {
			StopUpdating();
		}
		// The ground covers a tenth of the remaining gap per frame. With goal 100, an intermediate
		// offset of 8 after one 0.02 s frame and the ground at 0, the step is 0.8. Every strip
		// receives the same step.
		float scrollStep = (_groundScrollX - _ground.scrollX) * 0.1f;
		_ground.scrollX += scrollStep;
		foreach (FEndlessScroll endlessScrollBg in _endlessScrollBgs) {
			endlessScrollBg.Scroll(scrollStep);
		}
	}

	public void Resize(float w, float h) {
		_w = w;
		_h = h;
		// The wall is rebuilt for the new aspect ratio and goes back on the display only if it was
		// there, as in dungeon mode.
		bool wallWasShown = false;
		if (_dungeonWall != null && _dungeonWall.container != null) {
			wallWasShown = true;
			_dungeonWall.RemoveFromContainer();
		}
		float wallWidth = 512f;
		float wallHeight = 384f;
		float wallAspect = wallWidth / wallHeight;
		// The 512x384 wall is cropped to the screen shape. On a 1024x1024 screen, 1.333 > 1, so
		// three quarters of the texture width is used at scale 1024/384 = 2.667. On a wider
		// screen, the height is cropped and the scale follows the width.
		if (wallAspect > w / h) {
			_dungeonWall = new FSubSprite("Images/mur", new Rect(0f, 0f, w / h / wallAspect, 1f));
			_dungeonWall.scale = h / wallHeight;
		} else {
			_dungeonWall = new FSubSprite("Images/mur", new Rect(0f, 0f, 1f, wallAspect * h / w));
			_dungeonWall.scale = w / wallWidth;
		}
		if (wallWasShown) {
			// Re-adding puts the wall above every other child, as entering dungeon mode does.
			AddChild(_dungeonWall);
		}
		foreach (FEndlessScroll endlessScrollBg in _endlessScrollBgs) {
			endlessScrollBg.Resize(w);
			// Strips rest on the bottom edge of the area; below, the first two are lowered by 30
			// and the fourth is raised by 20.
			endlessScrollBg.y = (0f - h) * 0.5f;
		}
		_endlessScrollBgs[0].y -= 30f;
		_endlessScrollBgs[1].y -= 30f;
		_endlessScrollBgs[3].y += 20f;
		_ground.x = 0f;
		_ground.width = w;
		// The ground's bottom edge meets the bottom edge of the area.
		_ground.y = (0f - h) * 0.5f + _ground.height * 0.5f;
		// The sky texture is stretched to fill the whole area.
		_sky.scaleX = _w / _sky.textureRect.width;
		_sky.scaleY = _h / _sky.textureRect.height;
		_stars.Resize(_w, _h);
		_clouds.Resize(_w, _h);
		// Storm clouds fill at most half the height and are never enlarged. With height 768 and a
		// 512-tall texture, the scale is 0.75; a much taller screen caps it at 1. Both clouds use
		// the left cloud's height.
		float cloudScale = _h * 0.5f / _badCloudLeft.textureRect.height;
		if (cloudScale > 1f) {
			cloudScale = 1f;
		}
		float num5 = cloudScale;
		_badCloudRight.scale = num5;
		_badCloudLeft.scale = num5;
		_badCloudLeftSize.x = _badCloudLeft.textureRect.width * cloudScale;
		_badCloudLeftSize.y = _badCloudLeft.textureRect.height * cloudScale;
		_badCloudRightSize.x = _badCloudRight.textureRect.width * cloudScale;
		_badCloudRightSize.y = _badCloudRight.textureRect.height * cloudScale;
		// Their top edges line up with the top of the area.
		num5 = (_h - _badCloudLeftSize.y) * 0.5f;
		_badCloudRight.y = num5;
		_badCloudLeft.y = num5;
		if (_badCloudLeftOscilAnim != null) {
			_badCloudLeftOscilAnim.destroy();
		}
		// Every resize replaces the bobbing, which moves each cloud 10 units down and back over a
		// random 0.8 to 1.5 s, forever.
		_badCloudLeftOscilAnim = new GoTweenChain(new GoTweenCollectionConfig().setIterations(-1, GoLoopType.PingPong));
		_badCloudLeftOscilAnim.autoRemoveOnComplete = true;
		GoTweenConfig goTweenConfig = new GoTweenConfig().floatProp("y", _badCloudLeft.y - 10f);
		goTweenConfig.setEaseType(GoEaseType.SineInOut);
		_badCloudLeftOscilAnim.append(new GoTween(_badCloudLeft, RXRandom.Range(0.8f, 1.5f), goTweenConfig));
		_badCloudLeftOscilAnim.play();
		if (_badCloudRightOscilAnim != null) {
			_badCloudRightOscilAnim.destroy();
		}
		_badCloudRightOscilAnim = new GoTweenChain(new GoTweenCollectionConfig().setIterations(-1, GoLoopType.PingPong));
		_badCloudRightOscilAnim.autoRemoveOnComplete = true;
		goTweenConfig = new GoTweenConfig().floatProp("y", _badCloudRight.y - 10f);
		goTweenConfig.setEaseType(GoEaseType.SineInOut);
		_badCloudRightOscilAnim.append(new GoTween(_badCloudRight, RXRandom.Range(0.8f, 1.5f), goTweenConfig));
		_badCloudRightOscilAnim.play();
		// The sun or moon is placed again for the new size without animation, and its ray length
		// is reset at once.
		UpdateSunMoonCycle(animated: false, init: true);
	}

	public void Scroll(float addX) {
		// Offsets accumulate, so several calls made before the ground catches up add together.
		_groundScrollXGoal += addX;
		StartUpdating();
	}

	protected void StartUpdating() {
		if (!_updating) {
			_updating = true;
			Futile.instance.SignalUpdate += HandleUpdate;
		}
	}

	protected void StopUpdating() {
		if (_updating) {
			_updating = false;
			Futile.instance.SignalUpdate -= HandleUpdate;
		}
	}

	protected virtual void UpdateBadCloudsColor() {
		// Storm clouds take a grey from the sky's top red channel, never darker than 0.3, and
		// always fully opaque. A red of 0.06 gives grey 0.3; a red of 0.74 gives grey 0.74.
		Color topColor = _sky.topColor;
		topColor.a = 1f;
		if (topColor.r < 0.3f) {
			topColor.r = 0.3f;
		}
		topColor.g = (topColor.b = topColor.r);
		_badCloudRight.color = topColor;
		_badCloudLeft.color = topColor;
	}

	protected virtual void UpdateClouds() {
		// In dungeon mode the clouds are left as they are; leaving the mode calls this again.
		if (!_modeDungeon) {
			// Bad weather swaps the normal clouds for storm clouds, Medium shows only normal
			// clouds, and any other value shows neither.
			if (_weather == WeatherType.Bad) {
				_clouds.Out();
				BadCloudsIn();
			} else if (_weather == WeatherType.Medium) {
				_clouds.In();
				BadCloudsOut();
			} else {
				_clouds.Out();
				BadCloudsOut();
			}
		}
	}

	protected void UpdatePlansColors() {
		// The ground and each strip get the same tint for the current progress.
		_planColorPath.SetProgress(_dayProgress);
		_ground.color = _planColorPath.color;
		foreach (FEndlessScroll endlessScrollBg in _endlessScrollBgs) {
			endlessScrollBg.tint = _planColorPath.color;
		}
	}

	protected virtual void UpdateSunMoonCycle(bool animated, bool init) {
		// Nothing in the sky is shown in dungeon mode, so placement waits until the mode ends.
		if (_modeDungeon) {
			return;
		}
		FSpriteWithAura body = null;
		float arcProgress = -1f;
		// The sun shows for progress below 0.45 and the moon from 0.55 up. In between, neither
		// body is placed and the sky overlays are hidden.
		if (_dayProgress < SUN_PROGRESS_LIMIT) {
			_overSky.isVisible = true;
			_overClouds.isVisible = true;
			// The sun is made when first needed, with two ray bouquets; a body created now jumps
			// to its position instead of gliding.
			if (_spriteSun == null) {
				FSunRaysBouquet bouquet = new FSunRaysBouquet(7, 10f, 12f, 4f, 0f, 0f, new Color(1f, 1f, 0.5f, 0.25f), new Color(0.2f, 0.2f, 0.2f, 0.1f));
				FSunRaysBouquet bouquet2 = new FSunRaysBouquet(5, 10f, 12f, 4f, 0f, 0f, new Color(1f, 1f, 0.5f, 0.25f), new Color(0.2f, 0.2f, 0.2f, 0.1f));
				_spriteSun = new FSpriteWithAura("soleil", "soleil_aura", true, bouquet, bouquet2);
				_overSky.AddChild(_spriteSun);
				animated = false;
			}
			// Only one body exists at a time; switching to the sun discards the moon, and the moon
			// branch does the reverse.
			if (_spriteMoon != null) {
				_spriteMoon.RemoveFromContainer();
				_spriteMoon = null;
			}
			body = _spriteSun;
			// Maps progress 0..0.45 onto 0..1 across the arc; brightness peaks at 1 at mid arc, for
			// example progress 0.225 gives arcProgress=0.5 and brightness=1, which makes the sun
			// white with full rays. At the ends it is orange.
			arcProgress = 1f - (SUN_PROGRESS_LIMIT - _dayProgress) / SUN_PROGRESS_LIMIT;
			float brightness;
			// Brightness also scales the ray alpha; for example, arcProgress 0.25 gives brightness
			// 0.5 and a ray alpha of 0.125.
			if (arcProgress < 0.5f) {
				brightness = arcProgress * 2f;
			} else {
				brightness = (1f - arcProgress) * 2f;
			}
			Color value = ColorUtils.InterpolateRGBAColor(new Color(1f, 0.7f, 0.3f), Color.white, brightness);
			_spriteSun.sprite.color = value;
			_spriteSun.auraSprite.color = value;
			// On initialisation, the rays take their weather length with no transition.
			if (init) {
				UpdateSunRaysLength(0f, 0f);
			}
			float minTime = 0.7f;
			float maxTimeVariation = 0.2f;
			// Unanimated updates pass -1 and 0 for the colour transition timing in place of 0.7
			// and 0.2.
			if (!animated) {
				minTime = -1f;
				maxTimeVariation = 0f;
			}
			_spriteSun.bouquet0.SetColor(new Color(1f, 1f, 0.5f, 0.25f * brightness), new Color(0.2f, 0.2f, 0.2f, 0f), minTime, maxTimeVariation);
			_spriteSun.bouquet1.SetColor(new Color(1f, 1f, 0.5f, 0.25f * brightness), new Color(0.2f, 0.2f, 0.2f, 0f), minTime, maxTimeVariation);
		} else if (_dayProgress >= MOON_PROGRESS_LIMIT) {
			_overSky.isVisible = true;
			_overClouds.isVisible = true;
			// The phase is fixed here, so the half-moon art rotated 180 degrees is what gets used.
			MoonType moonType = MoonType.FirstQuarter;
			if (_spriteMoon == null) {
				animated = false;
				_spriteMoon = ((moonType != MoonType.Full) ? new FSpriteWithAura("demi_lune", "demi_lune_aura", false, null, null) : new FSpriteWithAura("pleinne_lune", "pleinne_lune_aura", false, null, null));
				if (moonType == MoonType.FirstQuarter) {
					_spriteMoon.rotation = 180f;
				}
				_overSky.AddChild(_spriteMoon);
			} else if (!animated) {
				_spriteMoon.setElements((moonType != MoonType.Full) ? "demi_lune" : "pleinne_lune", (moonType != MoonType.Full) ? "demi_lune_aura" : "pleinne_lune_aura");
				_spriteMoon.rotation = ((moonType != MoonType.FirstQuarter) ? 0f : 180f);
			}
			if (_spriteSun != null) {
				_spriteSun.RemoveFromContainer();
				_spriteSun = null;
			}
			body = _spriteMoon;
			// Maps 0.55 to 1 onto the arc; for example, progress 0.775 gives 0.5, the top of the
			// arc.
			arcProgress = (_dayProgress - MOON_PROGRESS_LIMIT) / (1f - MOON_PROGRESS_LIMIT);
		} else {
			_overSky.isVisible = false;
			_overClouds.isVisible = false;
		}
		// arcProgress stays at -1 in the gap between sun and moon, so nothing is positioned there.
		if (!(arcProgress >= 0f)) {
			return;
		}
		// The blurred overlay uses the body's element name with a _blur suffix. It is made once
		// and later only swaps its element when the body changes. Bad weather makes it fainter.
		if (_spriteSunMoonOver == null) {
			_spriteSunMoonOver = new FSprite(body.sprite.element.name + "_blur");
			if (_weather == WeatherType.Bad) {
				_spriteSunMoonOver.alpha = 0.2f;
			} else {
				_spriteSunMoonOver.alpha = 0.35f;
			}
			_overClouds.AddChild(_spriteSunMoonOver);
		} else {
			_spriteSunMoonOver.element = Futile.atlasManager.GetElementWithName(body.sprite.element.name + "_blur");
		}
		// The body runs along a half ellipse: arc 0 is at the left, 0.5 at the top and 1 at the
		// right. The base is 10 below the point where the body's top edge would meet the ground
		// top. Each radius reaches to where the body touches the screen edge; half width 512 and a
		// 100-wide body give a horizontal radius of 462.
		float angle = Mathf.PI * arcProgress;
		float groundTop = _ground.y + _ground.height * 0.5f;
		float y = groundTop - body.sprite.textureRect.height * 0.5f;
		Vector2 arcBase = new Vector2(0f, y - 10f);
		float radiusX = Futile.screen.halfWidth - body.sprite.textureRect.width * 0.5f - arcBase.x;
		float radiusY = Futile.screen.halfHeight - body.sprite.textureRect.height * 0.5f - arcBase.y;
		Vector2 bodyPos = new Vector2(arcBase.x - Mathf.Cos(angle) * radiusX, arcBase.y + Mathf.Sin(angle) * radiusY);
		_spriteSunMoonOver.rotation = body.rotation;
		// When animated, the overlay first snaps to the body's current place so that both glide
		// together for 0.2 s.
		if (animated) {
			_spriteSunMoonOver.SetPosition(body.GetPosition());
			GoTweenConfig goTweenConfig = new GoTweenConfig().floatProp("x", bodyPos.x).floatProp("y", bodyPos.y);
			Go.to(body, 0.2f, goTweenConfig);
			Go.to(_spriteSunMoonOver, 0.2f, goTweenConfig);
		} else {
			body.SetPosition(bodyPos);
			_spriteSunMoonOver.SetPosition(bodyPos);
		}
	}

	protected void UpdateSunRaysLength() {
		UpdateSunRaysLength(0.7f, 0.2f);
	}

	protected void UpdateSunRaysLength(float duration, float durationVariation) {
		if (_spriteSun != null) {
			float rayLength = 0f;
			// Ray length follows the weather: the enum's zero value gives the larger screen
			// dimension, Medium gives 60 and any other value 20. The second length passed is half
			// of it.
			rayLength = (_weather == default(WeatherType)) ? Mathf.Max(Futile.screen.width, Futile.screen.height) : ((_weather != WeatherType.Medium) ? 20f : 60f);
			_spriteSun.bouquet0.SetLength(rayLength, rayLength * 0.5f, duration, durationVariation);
			_spriteSun.bouquet1.SetLength(rayLength, rayLength * 0.5f, duration, durationVariation);
		}
		// The overlay's alpha follows the same weather rule used when it is created.
		if (_spriteSunMoonOver != null) {
			if (_weather == WeatherType.Bad) {
				_spriteSunMoonOver.alpha = 0.2f;
			} else {
				_spriteSunMoonOver.alpha = 0.35f;
			}
		}
	}

	public virtual bool modeDungeon {
		get {
			return _modeDungeon;
		}
		set {
			// Only a real change acts, so a repeated assignment does not add the wall twice.
			if (_modeDungeon != value) {
				_modeDungeon = value;
				if (_modeDungeon) {
					_clouds.Out();
					BadCloudsOut();
					// Added last, the wall covers every other layer.
					AddChild(_dungeonWall);
					if (_spriteSun != null) {
						_spriteSun.Stop();
					}
					if (_spriteMoon != null) {
						_spriteMoon.Stop();
					}
				} else {
					// Clouds are restored for the current weather before the sun or moon is
					// recalculated.
					UpdateClouds();
					RemoveChild(_dungeonWall);
					UpdateSunMoonCycle(animated: false, init: true);
					if (_spriteSun != null) {
						_spriteSun.Start();
					}
					if (_spriteMoon != null) {
						_spriteMoon.Start();
					}
				}
				// Sky, stars and ground are hidden in the dungeon and shown again when it ends.
				bool isVisible = !_modeDungeon;
				_stars.isVisible = isVisible;
				_ground.isVisible = isVisible;
				_sky.isVisible = isVisible;
				// Leaving the dungeon, UpdateSunMoonCycle above has shown or hidden the sky overlay
				// for the day progress.
				if (_modeDungeon) {
					_overSky.isVisible = false;
				}
			}
		}
	}

	public virtual WeatherType weather {
		get {
			return _weather;
		}
		set {
			// A weather change restyles the clouds and changes ray length and overlay alpha with
			// the default 0.7 s transition.
			if (_weather != value) {
				_weather = value;
				UpdateClouds();
				UpdateSunRaysLength();
			}
		}
	}
}
