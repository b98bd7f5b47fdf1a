/*
 * Represents one grid tile as a container whose inner container holds the tile's own sprite, while
 * a separate background sprite lives in the grid's tile-background layer and is kept over the tile
 * by SynchronizeNodes. Movement is spring-like: GoTo sets a goal position and registers the tile
 * with the grid's small-move list, and each SmallMove call accelerates the tile toward that goal,
 * may clamp it at an overshoot limit, and returns true once it has settled. Tiles serialize as
 * version, kind and subtype ints, and the static factories read these back into the matching
 * subclass. Removal runs Bye, an animated background discard, detaching, then CleanBeforeExit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GridTile : FContainer, IBye
{
	public GridTile(Grid grid, int r, int c)
	{
		// Breath moves and scales only this inner container, so the tile's own x and y, which
		// SmallMove drives, are never disturbed by breathing.
		this.AddChild(this._container0);
		this._grid = grid;
		this._r = r;
		this._c = c;
		this._enabled = true;
		// With a null grid no shadow source is made here; the grid setter tries again.
		this.SetShadowSource();
	}

	public FSprite bg
	{
		get
		{
			return this._bg;
		}
		set
		{
			// Goes through SetBg with animated false, but SetBg still discards the previous
			// background with its shrink animation.
			this.SetBg(value, false);
		}
	}

	public bool blowOut
	{
		get
		{
			return this._blowOut;
		}
		set
		{
			this._blowOut = value;
		}
	}

	public int c
	{
		get
		{
			return this._c;
		}
		set
		{
			this._c = value;
		}
	}

	public bool enabled
	{
		get
		{
			return this._enabled;
		}
	}

	public global::Grid grid
	{
		get
		{
			return this._grid;
		}
		set
		{
			this._grid = value;
			// Creates the shadow source if the constructor had no grid; an existing shadow source
			// is kept and not rebuilt for the new grid.
			this.SetShadowSource();
		}
	}

	public Rect hitRect
	{
		get
		{
			return this._hitRect;
		}
	}

	public bool inRemovingQueue
	{
		get
		{
			return this._inRemovingQueue;
		}
		set
		{
			this._inRemovingQueue = value;
		}
	}

	public FNode node
	{
		get
		{
			return this._node;
		}
	}

	public float nodeWidth
	{
		get
		{
			return this._nodeWidth;
		}
	}

	public int r
	{
		get
		{
			return this._r;
		}
		set
		{
			this._r = value;
		}
	}

	public TileType type0
	{
		get
		{
			return this._type0;
		}
	}

	public int type1
	{
		get
		{
			return this._type1;
		}
	}

	public float xGoal
	{
		get
		{
			return this._xGoal;
		}
	}

	public float yGoal
	{
		get
		{
			return this._yGoal;
		}
	}

	public void AddToContainer(FContainer c)
	{
		c.AddChild(this);
	}

	/// <summary>
	/// Offsets the inner container along _breathDir by ratio and scales it by the per-tile breath
	/// radius plus a bump that loses 10% per call, e.g. a bump of 0.2 gives 0.2, then 0.18, then
	/// 0.162.
	/// </summary>
	public virtual void Breath(float ratio)
	{
		this._container0.x = this._breathDir.x * ratio;
		this._container0.y = this._breathDir.y * ratio;
		this._container0.scale = 1f + ratio * this._breathScaleRadius + this._bumpScale;
		this._bumpScale *= 0.9f;
	}

	public void BumpScale(float bump)
	{
		this._bumpScale = bump;
	}

	public virtual void Bye()
	{
	}

	public virtual bool CanFightWithTile(GridTile tile)
	{
		return false;
	}

	public virtual bool CanMergeOnTile(GridTile tile, bool justEntered = false, bool IsRumor = false, bool IsNightAttack = false)
	{
		// In Threes swipe mode a tile already merged this turn cannot merge again; a null target
		// counts as mergeable; otherwise both type0 and type1 must match, and the three extra
		// flags are not looked at here.
		return (!this.mergedInTurn || !Config.SWIPE_MODE_THREES) && (tile == null || (this._type0 == tile.type0 && this._type1 == tile.type1));
	}

	public virtual void CleanBeforeExit()
	{
		if (this._overlay != null)
		{
			this._overlay.RemoveFromContainer();
		}
		this._overlay = null;
		if (this.shadowSource != null)
		{
			this.shadowSource.Remove();
		}
		if (this._setBgDelay != null)
		{
			Futile.instance.StopDelayedCall(this._setBgDelay);
			this._setBgDelay = null;
		}
		// A bg still on the tile is dropped at once; one already shrinking (Remove) is left to
		// finish its animation.
		if (this._bg != null)
		{
			this.DiscardBg(false);
		}
	}

	/// <summary>
	/// Detaches the node only if it is still in a container, then forgets it either way.
	/// </summary>
	protected virtual void ClearNode()
	{
		if (this._node != null)
		{
			if (this._node.container != null)
			{
				this._node.RemoveFromContainer();
			}
			this._node = null;
		}
	}

	public virtual void CreateViewHierarchy()
	{
	}

	/// <summary>
	/// Reads only the subtype int, because GetGridTileDeserializeSuite has already read the version
	/// and kind, so this must run after those reads.
	/// </summary>
	public virtual void DeserializeSuite(BinaryReader br, int version, bool initView = true)
	{
		this._type1 = br.ReadInt32();
		this.InitType(this._type1);
		if (initView)
		{
			this.CreateViewHierarchy();
		}
	}

	/// <summary>
	/// Finishing the pending tweens first ends any grow tween where it stands and removes a sprite
	/// that is still shrinking, so at most one outgoing sprite exists at a time. With anim, _bg is
	/// cleared at once so a new background can be set while the old one shrinks to scale 0 over 0.2
	/// s and is then removed.
	/// </summary>
	public virtual void DiscardBg(bool anim)
	{
		if (this._bgAnimIn != null)
		{
			this.HandleGrowAnimDone(this._bgAnimIn);
		}
		if (this._bgAnimOut != null)
		{
			this.HandleByeAnimDone(this._bgAnimOut);
		}
		if (this._bg != null)
		{
			if (anim)
			{
				GoTweenConfig goTweenConfig = new GoTweenConfig().floatProp("scaleX", 0f, false).floatProp("scaleY", 0f, false).onComplete(new Action<AbstractGoTween>(this.HandleByeAnimDone));
				goTweenConfig.setEaseType(GoEaseType.SineOut);
				this._bgAnimOut = Go.to(this._bg, 0.2f, goTweenConfig);
				this._bg = null;
				return;
			}
			this._bg.RemoveFromContainer();
			this._bg = null;
		}
	}

	/// <summary>
	/// Does nothing when the state is unchanged or the tile is queued for removal. Enabling
	/// restores full node alpha and a white background unless the tile is pushed, which keeps it
	/// grey. Disabling halves the alpha and greys the background. _node must already be set.
	/// </summary>
	public virtual void Enable(bool b, bool force = false)
	{
		if (b != this._enabled && !this._inRemovingQueue)
		{
			this._enabled = b;
			if (this._enabled)
			{
				this._node.alpha = 1f;
				if (this._bg != null)
				{
					FxUtils.CancelActions(this._bg);
					if (!this._pushed)
					{
						this._bg.color = Futile.white;
						return;
					}
				}
			}
			else
			{
				this._node.alpha = 0.5f;
				if (this._bg != null)
				{
					FxUtils.CancelActions(this._bg);
					this._bg.color = GridTile._disabledColor;
				}
			}
		}
	}

	public virtual void EndOfTurn()
	{
	}

	public virtual void ExplodeFx()
	{
		FxGameUtils.TileExplode(this);
	}

	/// <summary>
	/// Throws the background off screen and detaches it from the tile. The travel distance is 1.8
	/// times the larger screen side, e.g. 1920 gives 3456 units. Each axis of the direction is
	/// jittered by up to 0.05, and the relative spin is 260 to 360 degrees, with its sign following
	/// the horizontal direction.
	/// </summary>
	public virtual void ExpulseBg(Vector2 dir, bool highSpeed)
	{
		if (this._bg != null)
		{
			this._bg.MoveToFront();
			GoTweenConfig goTweenConfig = new GoTweenConfig();
			float travelDistance = Mathf.Max(new float[]
			{
				Futile.screen.width,
				Futile.screen.height
			}) * 1.8f;
			dir.x += RXRandom.Range(-0.05f, 0.05f);
			dir.y += RXRandom.Range(-0.05f, 0.05f);
			goTweenConfig.floatProp("x", this._bg.x + dir.x * travelDistance, false);
			goTweenConfig.floatProp("y", this._bg.y + dir.y * travelDistance, false);
			goTweenConfig.floatProp("rotation", RXRandom.Range(260f, 360f) * (float)((dir.x <= 0f) ? -1 : 1), true);
			goTweenConfig.onComplete(new Action<AbstractGoTween>(this.HandleEjectBgAnimDone));
			Go.to(this._bg, (!highSpeed) ? 0.9f : 0.6f, goTweenConfig);
			FSpriteTrail<SpriteCursor2D> trail = new FSpriteTrail<SpriteCursor2D>(this._bg, new List<int>
			{
				1,
				2,
				3,
				4
			}, true);
			trail.FadeIn(0.05f);
			// The trail is kept on the sprite so HandleEjectBgAnimDone can fade it after _bg has
			// been cleared.
			this._bg.data = trail;
			this._bg = null;
			CharacterTile characterTile = this as CharacterTile;
			if (characterTile != null)
			{
				FxUtils.FadeOut(characterTile.character.status, 0.1f, false);
			}
		}
	}

	/// <summary>
	/// Places the tile at the grid's falling start point before GoTo sets the goal, so the spring
	/// motion then carries it in from there; pass force when r and c are unchanged.
	/// </summary>
	public virtual void Fall(int r, int c, Vector2 dir, bool force = false, int limitDir = -1)
	{
		Vector2 startCoords = this._grid.TileFallingStartCoords(r, c, dir);
		this.x = startCoords.x;
		this.y = startCoords.y;
		this.GoTo(r, c, force, limitDir);
		this.SynchronizeNodes();
	}

	public virtual void Flash()
	{
		if (this._bg != null)
		{
			FSprite flash = new FSprite("flashbg");
			flash.SetPosition(this._bg.GetPosition());
			// 0.525 is half of 1.05, so the flash is 5% larger than the average of the
			// background's two scales.
			flash.scale = (this._bg.scaleX + this._bg.scaleY) * 0.525f;
			FxGameUtils.FlashOver(flash, this._bg.container, 0.5f);
		}
	}

	public virtual void FlashRed()
	{
		if (this._bg != null)
		{
			FSprite flash = new FSprite("flashbg");
			flash.color = Color.red;
			flash.SetPosition(this._bg.GetPosition());
			flash.scale = (this._bg.scaleX + this._bg.scaleY) * 0.525f;
			FxGameUtils.FlashOver(flash, this._bg.container, 0.5f);
		}
	}

	public Vector2 GetGlobalAttackPos()
	{
		if (this._c < 0)
		{
			return base.LocalToGlobal(Vector2.zero);
		}
		// A negative column marks a tile that SetOutOfGrid has removed from the grid. Otherwise
		// the point lies 75% of the remaining vertical distance toward the goal, e.g. y 100 and
		// goal 40 give a local offset of -45, which is y 55 in the parent.
		return base.LocalToGlobal(new Vector2(0f, (this._yGoal - this._y) * GridTile.fallingPosAverageRatio));
	}

	public static global::GridTile GetGridTile(global::Grid grid, int r, int c, byte[] data, bool init = true)
	{
		global::GridTile result = null;
		using (MemoryStream memoryStream = new MemoryStream(data))
		{
			using (BinaryReader binaryReader = new BinaryReader(memoryStream))
			{
				result = global::GridTile.GetGridTileDeserializeSuite(grid, r, c, binaryReader, init);
			}
		}
		return result;
	}

	/// <summary>
	/// The stream holds an int version, an int TileType, then the subclass payload. For an unknown
	/// kind the result is null and the rest is left unread.
	/// </summary>
	public static global::GridTile GetGridTileDeserializeSuite(Grid grid, int r, int c, BinaryReader br, bool init = true)
	{
		int version = br.ReadInt32();
		TileType tileType = (TileType)br.ReadInt32();
		GridTile gridTile = global::GridTile.GetGridTileFromType(grid, r, c, tileType);
		if (gridTile != null)
		{
			gridTile.DeserializeSuite(br, version, init);
			return gridTile;
		}
		return gridTile;
	}

	/// <summary>
	/// Maps each kind to its subclass; any other TileType yields null.
	/// </summary>
	public static global::GridTile GetGridTileFromType(Grid grid, int r, int c, TileType type0)
	{
		if (type0 == TileType.Attack)
		{
			return new AttackTile(grid, r, c);
		}
		if (type0 == TileType.Gold)
		{
			return new GoldTile(grid, r, c);
		}
		if (type0 == TileType.Health)
		{
			return new HealthTile(grid, r, c);
		}
		if (type0 == TileType.Defense)
		{
			return new DefenseTile(grid, r, c);
		}
		if (type0 != TileType.Character)
		{
			if (type0 != TileType.Stone)
			{
				return null;
			}
			return new StoneTile(grid, r, c);
		}
		else
		{
			return new CharacterTile(grid, r, c);
		}
	}

	/// <summary>
	/// Skips the move if the cell is unchanged, unless force is set. SmallMoveAddSpeed resets the
	/// limit to -1, so limitDir must be assigned after it. A limitDir of -2 picks the dominant axis
	/// of travel, e.g. travel (30, -120) gives TOP_BOTTOM, and an exact tie goes horizontal. The
	/// limit value is then set 7 units past the goal along that direction, where SmallMove will
	/// clamp the tile.
	/// </summary>
	public virtual void GoTo(int r, int c, bool force = false, int limitDir = -1)
	{
		if (r != this._r || c != this._c || force)
		{
			this._alreadyFelt = true;
			this._r = r;
			this._c = c;
			Vector2 goalCoords = this._grid.TileGoalCoords(this._r, this._c);
			this._xGoal = goalCoords.x;
			this._yGoal = goalCoords.y;
			this.movedInTurn = true;
			this.SmallMoveAddSpeed(0f, 0f, true);
			this._limitDir = limitDir;
			this._limitReached = false;
			if (this._limitDir == -2)
			{
				Vector2 travel = new Vector2(this._xGoal - this._x, this._yGoal - this._y);
				if (Mathf.Abs(travel.x) < Mathf.Abs(travel.y))
				{
					if (travel.y > 0f)
					{
						this._limitDir = Grid.BOTTOM_TOP;
					}
					else
					{
						this._limitDir = Grid.TOP_BOTTOM;
					}
				}
				else if (travel.x > 0f)
				{
					this._limitDir = Grid.LEFT_RIGHT;
				}
				else
				{
					this._limitDir = Grid.RIGHT_LEFT;
				}
			}
			if (this._limitDir != -1)
			{
				float limitOffset = 7f;
				if (this._limitDir == Grid.LEFT_RIGHT)
				{
					this._limitVal = this._xGoal + limitOffset;
					return;
				}
				if (this._limitDir == Grid.RIGHT_LEFT)
				{
					this._limitVal = this._xGoal - limitOffset;
					return;
				}
				if (this._limitDir == Grid.TOP_BOTTOM)
				{
					this._limitVal = this._yGoal - limitOffset;
					return;
				}
				this._limitVal = this._yGoal + limitOffset;
			}
		}
	}

	public override void HandleAddedToStage()
	{
		base.HandleAddedToStage();
	}

	/// <summary>
	/// Removes the shrinking sprite and clears _bgAnimOut. DiscardBg also calls it early to finish
	/// an outgoing sprite that is still in flight.
	/// </summary>
	public void HandleByeAnimDone(AbstractGoTween tween)
	{
		((tween as GoTween).target as FSprite).RemoveFromContainer();
		this._bgAnimOut = null;
		tween.destroy();
	}

	/// <summary>
	/// Fades the trail that ExpulseBg stored in data, clears data and detaches the ejected sprite.
	/// </summary>
	protected void HandleEjectBgAnimDone(AbstractGoTween tween)
	{
		FNode bgNode = ((GoTween)tween).target as FNode;
		if (bgNode != null)
		{
			FSpriteTrail<SpriteCursor2D> trail = bgNode.data as FSpriteTrail<SpriteCursor2D>;
			if (trail != null)
			{
				trail.FadeOut(0.05f);
			}
			bgNode.data = null;
			bgNode.RemoveFromContainer();
		}
	}

	/// <summary>
	/// Advances the phase by speed times frame time and sets alpha to centre plus sin(offset plus
	/// phase) times radius.
	/// </summary>
	protected void HandleGlowOscillate()
	{
		this._glowAlphaAngle += this._glowAlphaAngleSpeed * Time.deltaTime;
		this._glowSprite.alpha = this._glowAlphaCenter + Mathf.Sin(this._glowAlphaAngleOffset + this._glowAlphaAngle) * this._glowAlphaRadius;
	}

	/// <summary>
	/// Eases centre and radius 10% toward their goals per update, e.g. a centre of 0.4 heading to 0
	/// goes 0.36, 0.324. Once both are within 0.01 the handler unsubscribes itself, and a zero
	/// centre goal also stops the oscillation.
	/// </summary>
	protected void HandleGlowOscillateTransition()
	{
		this._glowAlphaCenter += (this._glowAlphaCenterGoal - this._glowAlphaCenter) * 0.1f;
		this._glowAlphaRadius += (this._glowAlphaRadiusGoal - this._glowAlphaRadius) * 0.1f;
		if (Mathf.Abs(this._glowAlphaCenter - this._glowAlphaCenterGoal) < 0.01f && Mathf.Abs(this._glowAlphaRadius - this._glowAlphaRadiusGoal) < 0.01f)
		{
			if (this._glowAlphaCenterGoal == 0f && this._glowOscillating)
			{
				this._glowOscillating = false;
				Futile.instance.SignalUpdate -= new Futile.FutileUpdateDelegate(this.HandleGlowOscillate);
			}
			this._oscilateTransitionOn = false;
			Futile.instance.SignalUpdate -= new Futile.FutileUpdateDelegate(this.HandleGlowOscillateTransition);
		}
	}

	protected virtual void HandleGrowAnimDone(AbstractGoTween tween)
	{
		this._bgAnimIn = null;
		tween.destroy();
	}

	public override void HandleRemovedFromStage()
	{
		base.HandleRemovedFromStage();
	}

	protected void HandleUpdate()
	{
	}

	public virtual void InitType(int t)
	{
		this._type1 = t;
	}

	/// <summary>
	/// Requires the tile to be within one tile size of its goal on both axes; IsNotFarFromGoal
	/// below uses half a tile.
	/// </summary>
	public bool IsCloseEnoughFromGoalForPlayingSound()
	{
		return Mathf.Abs(this._yGoal - this._y) < this._grid.tileSize && Mathf.Abs(this._xGoal - this._x) < this._grid.tileSize * 1f;
	}

	public bool IsNotFarFromGoal()
	{
		return Mathf.Abs(this._yGoal - this._y) < this._grid.tileHalfSize && Mathf.Abs(this._xGoal - this._x) < this._grid.tileHalfSize;
	}

	public virtual bool Match(GridTile tile)
	{
		return this._type0 == tile.type0 && this._type1 == tile.type1;
	}

	public virtual void Merge(GridTile tile, bool IsNightAttack)
	{
		this.mergedInTurn = true;
	}

	public virtual void MergeActionOnCharacter(CharacterTile tile, int Num)
	{
	}

	public virtual string MergeSound(GridTile tile)
	{
		return "merge2";
	}

	/// <summary>
	/// Snaps to the goal and rebuilds the hit rect without syncing the background or shadow.
	/// </summary>
	public void MoveNotAnimated()
	{
		this.x = this._xGoal;
		this.y = this._yGoal;
		this.SetHitRect();
	}

	public void NormalMotion()
	{
		this._motionRatio = 1f;
	}

	public virtual string PointsPostFix()
	{
		return string.Empty;
	}

	/// <summary>
	/// A pushed tile shows the disabled grey; Released restores white only if the tile is enabled.
	/// </summary>
	public virtual void Pushed()
	{
		this._pushed = true;
		if (this._bg != null)
		{
			this._bg.color = GridTile._disabledColor;
		}
	}

	public virtual GridTile ReferenceTile()
	{
		return this;
	}

	public virtual void Released()
	{
		this._pushed = false;
		if (this._bg != null && this._enabled)
		{
			this._bg.color = Futile.white;
		}
	}

	/// <summary>
	/// The order matters: DiscardBg(true) clears _bg and keeps the shrink tween, so CleanBeforeExit
	/// finds no background to drop and the animation runs to completion.
	/// </summary>
	public virtual void Remove()
	{
		this.Bye();
		this.DiscardBg(true);
		this.RemoveFromContainer();
		this.CleanBeforeExit();
	}

	/// <summary>
	/// mergedInTurn is cleared only when init is true, as StartOfTurn passes, so a merge still
	/// counts across line swipes within one turn.
	/// </summary>
	public virtual void ResetLineSwiping(bool init = false)
	{
		this.tileToFightWith = null;
		this.attackerInTurn = false;
		this.foughtInTurn = false;
		this.movedInTurn = false;
		this.swipeDone = false;
		this.tileToMergeWith = null;
		this.soundToPlayBeforeReachingGoal = null;
		this.merging = false;
		if (init)
		{
			this.mergedInTurn = false;
		}
	}

	public void ResetSpeed()
	{
		this._xSpeed = (this._ySpeed = 0f);
	}

	public byte[] Serialize()
	{
		byte[] result;
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				this.SerializeSuite(binaryWriter);
				result = memoryStream.ToArray();
			}
		}
		return result;
	}

	/// <summary>
	/// Writes version 0, kind and subtype in the order GetGridTileDeserializeSuite and
	/// DeserializeSuite read them; any field a subclass adds here must be read back in the same
	/// order.
	/// </summary>
	public virtual void SerializeSuite(BinaryWriter bw)
	{
		bw.Write(0);
		bw.Write((int)this._type0);
		bw.Write(this._type1);
	}

	/// <summary>
	/// Stops any pending delayed set and shrinks away the old background. A sprite with no
	/// container is scaled to Config.tileSize over its texture width, e.g. 100 over 200 gives 0.5,
	/// and is added to the grid's background layer; a sprite already placed keeps its scale. When
	/// animated, it grows from 0 to that scale over 0.45 s. f must not be null.
	/// </summary>
	public void SetBg(FSprite f, bool animated)
	{
		if (this._setBgDelay != null)
		{
			Futile.instance.StopDelayedCall(this._setBgDelay);
			this._setBgDelay = null;
		}
		this.DiscardBg(true);
		this._bg = f;
		if (this._bg.container == null)
		{
			this._bg.scale = Config.tileSize / this._bg.textureRect.width;
			this._grid.AddInTilesBgs(this._bg);
		}
		if (!this._enabled)
		{
			this._bg.color = GridTile._disabledColor;
		}
		if (animated)
		{
			float scaleX = this._bg.scaleX;
			float scaleY = this._bg.scaleY;
			this._bg.scaleX = 0f;
			this._bg.scaleY = 0f;
			GoTweenConfig goTweenConfig = new GoTweenConfig().floatProp("scaleX", scaleX, false).floatProp("scaleY", scaleY, false).onComplete(new Action<AbstractGoTween>(this.HandleGrowAnimDone));
			goTweenConfig.setEaseType(GoEaseType.ElasticOut);
			this._bgAnimIn = Go.to(this._bg, 0.45f, goTweenConfig);
		}
		this.SynchronizeNodes();
	}

	protected void SetBgDelayed(object f)
	{
		this.SetBg((FSprite)f, true);
	}

	/// <summary>
	/// Replaces any earlier pending call, then sets the background, animated, after a random 0 to
	/// 0.2 s delay.
	/// </summary>
	public void SetBgWithDelay(FSprite f)
	{
		if (this._setBgDelay != null)
		{
			Futile.instance.StopDelayedCall(this._setBgDelay);
			this._setBgDelay = null;
		}
		this._setBgDelay = Futile.instance.StartDelayedCallback(new Action<object>(this.SetBgDelayed), f, RXRandom.Range(0f, GridTile.DrawBgMaxDelay));
	}

	/// <summary>
	/// Counts above 3 light the glow, which must come from SetSpriteWithGlow. Strength is count
	/// over 20, capped at 0.5, e.g. 6 gives 0.3. The phase offset grows with distance from the
	/// centre, so farther tiles lag and the glow ripples. Speed is pi over (0.4 plus (0.5 minus
	/// strength) times 0.4), e.g. 7.85 rad/s at full strength. The centre goal is 1.375 times
	/// strength and the radius goal 0.375 times strength, so alpha swings between strength and 1.75
	/// times strength. At 3 or fewer, the goals fade to zero but the sprite is hidden at once.
	/// </summary>
	protected virtual void SetGroupCountGlow(int c)
	{
		if (c > 3)
		{
			if (!this._glowOscillating)
			{
				this._glowOscillating = true;
				Futile.instance.SignalUpdate += new Futile.FutileUpdateDelegate(this.HandleGlowOscillate);
				this._glowSprite.alpha = 0f;
				this._glowAlphaCenter = (this._glowAlphaRadius = 0f);
			}
			this._glowSprite.isVisible = true;
			float strength = (float)c / 20f;
			if (strength > 0.5f)
			{
				strength = 0.5f;
			}
			float rippleRange = this._grid.width * 0.66f;
			this._glowAlphaAngleOffset = 6.28318548f * this._centerToTileDist / rippleRange;
			this._glowAlphaAngleSpeed = 3.14159274f / (0.4f + (0.5f - strength) * 2f / 5f);
			float maxAlpha = strength * this._glowAlphaMaxRatio;
			this._glowAlphaCenterGoal = (strength + maxAlpha) / 2f;
			this._glowAlphaRadiusGoal = (maxAlpha - strength) / 2f;
			if (!this._oscilateTransitionOn)
			{
				this._oscilateTransitionOn = true;
				Futile.instance.SignalUpdate += new Futile.FutileUpdateDelegate(this.HandleGlowOscillateTransition);
				return;
			}
		}
		else
		{
			if (this._glowOscillating)
			{
				this._glowAlphaCenterGoal = (this._glowAlphaRadiusGoal = 0f);
				if (!this._oscilateTransitionOn)
				{
					this._oscilateTransitionOn = true;
					Futile.instance.SignalUpdate += new Futile.FutileUpdateDelegate(this.HandleGlowOscillateTransition);
				}
			}
			this._glowSprite.isVisible = false;
		}
	}

	/// <summary>
	/// A square one tile size wide centred on the goal, not on the tile's current position.
	/// </summary>
	protected void SetHitRect()
	{
		this._hitRect = new Rect(this._xGoal - this._grid.tileSize * 0.5f, this._yGoal - this._grid.tileSize * 0.5f, this._grid.tileSize, this._grid.tileSize);
	}

	/// <summary>
	/// Any previous node is cleared first; the new node is scaled to one tile width, moved into the
	/// inner container, and given an alpha that matches the enabled state.
	/// </summary>
	protected virtual void SetNode(FNode node, float nodeWidth)
	{
		this.ClearNode();
		this._node = node;
		this._nodeWidth = nodeWidth;
		this._node.scale = Config.tileSize / this._nodeWidth;
		if (this._node != null)
		{
			if (this._node.container != null)
			{
				this._node.RemoveFromContainer();
			}
			this._container0.AddChild(this._node);
			if (this._enabled)
			{
				this._node.alpha = 1f;
				return;
			}
			this._node.alpha = 0.5f;
		}
	}

	/// <summary>
	/// The hit rect at -1000000 with zero size matches nothing. SmallMove checks this x to rebuild
	/// the rect once the tile settles, and GetGlobalAttackPos reads c equal to -1.
	/// </summary>
	public void SetOutOfGrid()
	{
		this._hitRect = new Rect(-1000000f, -1000000f, 0f, 0f);
		this._xGoal = (this._yGoal = 0f);
		this._r = (this._c = -1);
	}

	protected void SetShadowSource()
	{
		if (this._grid != null && this.shadowSource == null)
		{
			// Radius is half a tile.
			this.shadowSource = new CircleShadowSource(this._grid.page.lightSourceShadow, this._grid.tileSize * 0.5f);
		}
	}

	protected void SetSprite(string name)
	{
		FSprite fsprite = new FSprite(name);
		this.SetNode(fsprite, fsprite.textureRect.width);
	}

	/// <summary>
	/// Stacks a shadowed sprite, offset 4 and -4, under a matching "_glow" sprite. The node width
	/// comes from the base sprite, and SetGroupCountGlow(0) starts with the glow hidden.
	/// </summary>
	protected void SetSpriteWithGlow(string name)
	{
		FContainer fcontainer = new FContainer();
		FSprite fsprite = new FShadowSprite(name, 4f, -4f);
		fcontainer.AddChild(fsprite);
		this._glowSprite = new FSprite(name + "_glow");
		fcontainer.AddChild(this._glowSprite);
		this.SetNode(fcontainer, fsprite.textureRect.width);
		this.SetGroupCountGlow(0);
	}

	public void SlowMotion()
	{
		// Only the position step is scaled by 0.05; speed still builds at the normal rate.
		this._motionRatio = 0.05f;
	}

	/// <summary>
	/// Pull is SPEED times the square root of the distance measured before the step, e.g. 100 units
	/// gives 400 added toward the goal. Speed is then damped by 0.8 and the step is speed times
	/// frame time times the motion ratio. The tile counts as settled only after 10 calls in a row
	/// closer than 1 unit; it then snaps to the goal and returns true.
	/// </summary>
	public bool SmallMove()
	{
		Vector2 toGoal = new Vector2(this._xGoal - this._x, this._yGoal - this._y);
		float distance = toGoal.magnitude;
		float pull = GridTile.SPEED * Mathf.Sqrt(distance);
		toGoal.Normalize();
		this._xSpeed += pull * toGoal.x;
		this._xSpeed *= GridTile.SPEED_DECREASE;
		this.x += this._xSpeed * Time.deltaTime * this._motionRatio;
		this._ySpeed += pull * toGoal.y;
		this._ySpeed *= GridTile.SPEED_DECREASE;
		this.y += this._ySpeed * Time.deltaTime * this._motionRatio;
		if (this._limitDir != -1)
		{
			if (this._limitReached)
			{
				this._xSpeed *= 0.9f;
				this._ySpeed *= 0.9f;
			}
			else
			{
				Vector2 limitDirection = Grid.DIRECTIONS[this._limitDir];
				if (limitDirection.x == 0f)
				{
					// The direction component gives the sign, so one comparison tests crossing the
					// limit whether moving up or down.
					if (limitDirection.y * this._y > limitDirection.y * this._limitVal)
					{
						// TileHitSound reads the speed fields rather than its arguments, so it
						// must run before ResetSpeed zeroes them. The grid is told only once,
						// because _limitReached then switches to the 0.9 damping branch.
						this.TileHitSound(this._xSpeed, this._ySpeed);
						this.y = this._limitVal;
						this.ResetSpeed();
						this._limitReached = true;
						this._grid.LimitReached(this, this._limitDir);
					}
				}
				else if (limitDirection.x * this._x > limitDirection.x * this._limitVal)
				{
					this.TileHitSound(this._xSpeed, this._ySpeed);
					this.x = this._limitVal;
					this.ResetSpeed();
					this._limitReached = true;
					this._grid.LimitReached(this, this._limitDir);
				}
			}
		}
		if (distance < 1f)
		{
			this._smallStableCountdown--;
		}
		else
		{
			this._smallStableCountdown = 10;
		}
		if (this._smallStableCountdown <= 0)
		{
			// Restores the hit rect of a tile that SetOutOfGrid had removed, once it settles.
			if (this._hitRect.x == -1000000f)
			{
				this.SetHitRect();
			}
			this.x = this._xGoal;
			this.y = this._yGoal;
			this.SynchronizeNodes();
			return true;
		}
		this.SynchronizeNodes();
		return false;
	}

	/// <summary>
	/// Adds a position nudge and restarts the 10-call settle countdown, re-registering the tile
	/// with the grid's small moves.
	/// </summary>
	public virtual void SmallMoveAddPos(float addX, float addY)
	{
		this.x += addX;
		this.y += addY;
		this._smallStableCountdown = 10;
		this._grid.AddInSmallMoves(this);
	}

	/// <summary>
	/// Adds an impulse and re-registers the tile. resetLimit drops any overshoot clamp, which GoTo
	/// relies on before setting a new one.
	/// </summary>
	public virtual void SmallMoveAddSpeed(float addX, float addY, bool resetLimit = true)
	{
		this._xSpeed += addX;
		this._ySpeed += addY;
		this._smallStableCountdown = 10;
		if (resetLimit)
		{
			this._limitReached = false;
			this._limitDir = -1;
		}
		this._grid.AddInSmallMoves(this);
	}

	public virtual void StartOfTurn()
	{
		this.ResetLineSwiping(true);
	}

	/// <summary>
	/// The shadow source takes global coordinates, while the overlay, the background and the
	/// sprites of any grow or shrink tween take the tile's position in its parent.
	/// </summary>
	protected virtual void SynchronizeNodes()
	{
		if (this.shadowSource != null)
		{
			Vector2 globalPos = base.LocalToGlobal(Vector2.zero);
			this.shadowSource.x = globalPos.x;
			this.shadowSource.y = globalPos.y;
		}
		if (this._overlay != null)
		{
			this._overlay.SetPosition(base.GetPosition());
		}
		if (this._bg != null)
		{
			this._bg.SetPosition(base.GetPosition());
		}
		if (this._bgAnimIn != null)
		{
			(this._bgAnimIn.target as FSprite).SetPosition(base.GetPosition());
		}
		if (this._bgAnimOut != null)
		{
			(this._bgAnimOut.target as FSprite).SetPosition(base.GetPosition());
		}
	}

	/// <summary>
	/// Volume is squared speed over 2500000, capped at 1, e.g. a speed of 1000 gives 0.4; the cap
	/// is reached at about 1581 units/s.
	/// </summary>
	public void TileHitSound(float xSpeed, float ySpeed)
	{
		float speedSquared = this._xSpeed * this._xSpeed + this._ySpeed * this._ySpeed;
		if (speedSquared > GridTile.HIT_SOUND_MAX_SPEED_SQUARED)
		{
			speedSquared = GridTile.HIT_SOUND_MAX_SPEED_SQUARED;
		}
		FSoundManager.PlaySound("tilehit1", speedSquared / GridTile.HIT_SOUND_MAX_SPEED_SQUARED, false, false);
	}

	public override string ToString()
	{
		return base.ToString() + " : r=" + this._r + " c=" + this._c;
	}

	/// <summary>
	/// Drops the overshoot clamp, so the tile springs freely to its goal.
	/// </summary>
	public void UnlimitMove()
	{
		this._limitDir = -1;
		this._limitReached = false;
	}

	/// <summary>
	/// Distance is measured from the goal to the origin of the parent. The breath scale is 0.025
	/// times (R minus d) over R, with R equal to 0.66 times the grid width, e.g. width 600 gives R
	/// 396, full 0.025 at the origin, 0 at 396, and negative beyond. Goals within about 3.16 units
	/// of the origin get no breath direction.
	/// </summary>
	protected virtual void UpdateAfterChangeInGrid()
	{
		Vector2 goalPos = new Vector2(this._xGoal, this._yGoal);
		float breathRange = this._grid.width * 0.66f;
		this._centerToTileDist = goalPos.magnitude;
		this._breathScaleRadius = 0.025f * (breathRange - this._centerToTileDist) / breathRange;
		if (goalPos.sqrMagnitude < 10f)
		{
			this._breathDir = Vector2.zero;
			return;
		}
		goalPos.Normalize();
		this._breathDir = goalPos;
	}

	protected bool _alreadyFelt;

	protected FSprite _bg;

	/// <summary>
	/// Grow tween of the current background, cleared by HandleGrowAnimDone.
	/// </summary>
	protected GoTween _bgAnimIn;

	/// <summary>
	/// Shrink tween of a background already detached from _bg.
	/// </summary>
	protected GoTween _bgAnimOut;

	protected bool _blowOut;

	protected Vector2 _breathDir;

	protected float _breathScaleRadius;

	protected float _bumpScale;

	protected FContainer _container0 = new FContainer();

	protected int _c;

	protected float _centerToTileDist;

	protected static Color _disabledColor = new Color(0.4f, 0.4f, 0.4f);

	protected bool _enabled;

	protected float _glowAlphaAngle;

	protected float _glowAlphaAngleOffset;

	protected float _glowAlphaAngleSpeed;

	protected float _glowAlphaCenter;

	protected float _glowAlphaCenterGoal;

	protected float _glowAlphaMaxRatio = 1.75f;

	protected float _glowAlphaRadius;

	protected float _glowAlphaRadiusGoal;

	protected bool _glowOscillating;

	protected FSprite _glowSprite;

	public Grid _grid;

	protected Rect _hitRect;

	protected bool _inRemovingQueue;

	protected bool _limitReached;

	/// <summary>
	/// -1 means no overshoot clamp; GoTo also accepts -2, which it turns into a direction.
	/// </summary>
	protected int _limitDir = -1;

	/// <summary>
	/// Coordinate on the limit axis past which SmallMove clamps the tile.
	/// </summary>
	protected float _limitVal;

	/// <summary>
	/// Multiplies each SmallMove step: 1 is normal and 0.05 is slow motion.
	/// </summary>
	protected float _motionRatio = 1f;

	protected FNode _node;

	protected float _nodeWidth;

	protected bool _oscilateTransitionOn;

	protected FNode _overlay;

	/// <summary>
	/// Set by Pushed and cleared by Released; it keeps the grey tint when the tile is re-enabled.
	/// </summary>
	protected bool _pushed;

	protected int _r;

	protected FDelayedCallback _setBgDelay;

	/// <summary>
	/// Consecutive near-goal SmallMove calls still needed before the tile settles.
	/// </summary>
	protected int _smallStableCountdown = 10;

	public TileType _type0;

	public int _type1;

	public int _Grade;

	protected float _xGoal;

	protected float _xSpeed;

	protected float _yGoal;

	protected float _ySpeed;

	public bool attackerInTurn;

	public bool canFall = true;

	public int bottomBorder;

	public bool foughtInTurn;

	public bool isRoumor = true;

	public int leftBorder;

	public GridTile mergedIntoTile;

	public bool mergedInTurn;

	public bool merging;

	public bool movedInTurn;

	public int rightBorder;

	public CircleShadowSource shadowSource;

	public string soundToPlayBeforeReachingGoal;

	public bool swipeDone;

	public GridTile tileToFightWith;

	public GridTile tileToMergeWith;

	public int topBorder;

	public static float DrawBgMaxDelay = 0.2f;

	public static float fallingPosAverageRatio = 0.75f;

	private const float HIT_SOUND_MAX_SPEED_SQUARED = 2500000f;

	public static float OVERLAY_TEXT_ALPHA = 1f;

	public static float SPEED = 40f;

	public static float SPEED_DECREASE = 0.8f;

	public static float ySpeedMax = -10f;

	public static float ySpeedStart = -4f;

	public bool isNightAttack;
}
