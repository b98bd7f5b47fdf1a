/*
 * Animates an attack effect by moving a cursor frame by frame along a list of points, and feeds
 * each position to a motion-streak sprite, a particle callback, or both. The constructor uses the
 * streak type to pick the streak's shape and colors, its tail countdown and its particle callback.
 * The static builders (FireBall, Heal, Lightning, Line, Poison, Swing) make the point lists it
 * consumes. While on stage it updates every frame: it walks each segment in _split steps and fires
 * the end action once at the last point. It then keeps pushing that point until the countdown runs
 * out, and removes itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class AttackPath : FContainer {
	/// <summary>
	/// Streak that receives the cursor each frame; it stays null for the particle-only types, so
	/// every use checks for null.
	/// </summary>
	protected FMotionStreakSprite _draw;
	protected List<Vector2> _points;
	/// <summary>
	/// _split is the number of frames spent on each segment, _innerIndex counts frames within the
	/// current segment, and _index is the segment's start point; _index starts at -1 so the first
	/// update lands on point 0.
	/// </summary>
	protected int _split;
	protected int _innerIndex;
	protected int _index;

	protected Vector2 _cursor;
	/// <summary>
	/// Per-frame step for the current segment: (next point - current point) / _split.
	/// </summary>
	protected Vector2 _inc;
	/// <summary>
	/// Frames the object stays alive after the last point, so the streak can keep drawing before
	/// removal.
	/// </summary>
	protected int _countdown;
	/// <summary>
	/// Invoked at most once, with _endActionObject, when the cursor reaches the end (see
	/// CallEndAction).
	/// </summary>
	protected System.Action<object> _endAction;
	protected object _endActionObject;
	protected System.Action<Vector2> _particlesAction;
	/// <summary>
	/// Direction passed to BloodParticles; it is Vector2.zero unless the full constructor is used.
	/// </summary>
	protected Vector2 _dir;

	public AttackPath(List<Vector2> points, int split) : this(points, split, AttackMotionStreakType.White, null, null, 1f) {
	}

	public AttackPath(List<Vector2> points, int split, AttackMotionStreakType type) : this(points, split, type, null, null, 1f) {
	}

	public AttackPath(List<Vector2> points, int split, AttackMotionStreakType type, System.Action<object> endAction, object endActionObject, float alphaBase = 1) : this(points, split, type, endAction, endActionObject, alphaBase, Vector2.zero) {
	}

	/// <summary>
	/// _innerIndex starts equal to _split so that the first HandleUpdate takes the
	/// advance-to-next-point branch at once. The countdown of 15 survives only for a type that none
	/// of the branches below match, which also leaves _draw null.
	/// </summary>
	public AttackPath(List<Vector2> points, int split, AttackMotionStreakType type, System.Action<object> endAction, object endActionObject, float alphaBase, Vector2 dir) {
		_endAction = endAction;
		_endActionObject = endActionObject;
		_points = points;
		_index = -1;
		_split = split;
		_innerIndex = _split;
		_countdown = 15;
		_dir = dir;

		// Each streak gets a width function and a color function of x. sin(x·π) is zero at x = 0
		// and x = 1 and peaks at 0.5, so width and alpha taper at both ends, and alphaBase scales
		// the whole alpha.
		if (type == AttackMotionStreakType.White || type == AttackMotionStreakType.WhiteParticles) {
			_draw = new FMotionStreakSprite("Futile_White", 10, (float x) => {
				return 8 * Mathf.Sin(1 * x * Mathf.PI);
			}, (float x) => {
				return new Color(1, 1, 1, alphaBase * Mathf.Sin(1 * x * Mathf.PI));
			});
			_countdown = 11;
			if (type == AttackMotionStreakType.WhiteParticles) {
				_particlesAction = DustParticles;
			}
		}
		else if (type == AttackMotionStreakType.Fire) {
			// Bordered streaks take an inner width/color pair and an outer border pair. Here the
			// inner width uses x cubed, which moves its peak toward x = 1: x³ reaches 0.5 only at
			// x ≈ 0.79.
			_draw = new FMotionStreakWithBorderSprite("Futile_White", 10, (float x) => {
				return 15 * Mathf.Sin(1 * x * x * x * Mathf.PI);
			}, (float x) => {
				return new Color(1, 1, 0, alphaBase * Mathf.Sin(1 * x * Mathf.PI));
			}, (float x) => {
				return 10 * Mathf.Sin(1 * x * Mathf.PI);
			}, (float x) => {
				return new Color(1, 0, 0, alphaBase * Mathf.Sin(1 * x * Mathf.PI));
			});
			_countdown = 11;
		}
		else if (type == AttackMotionStreakType.Boom) {
			_draw = new FMotionStreakWithBorderSprite("Futile_White", 10, (float x) => {
				return 20 * Mathf.Sin(1 * x * x * x * Mathf.PI);
			}, (float x) => {
				return new Color(1, 1, 1, alphaBase * Mathf.Sin(1 * x * Mathf.PI));
			}, (float x) => {
				return 10 * Mathf.Sin(1 * x * Mathf.PI);
			}, (float x) => {
				return new Color(1, 1, 0, alphaBase * Mathf.Sin(1 * x * Mathf.PI));
			});
			_countdown = 11;
		}
		else if (type == AttackMotionStreakType.Poison) {
			_draw = new FMotionStreakSprite("Futile_White", 10, (float x) => {
				return 8 * Mathf.Sin(1 * x * Mathf.PI);
			}, (float x) => {
				return new Color(0.15f, 1, 0.25f, alphaBase * Mathf.Sin(1 * x * Mathf.PI));
			});
			_countdown = 11;
		}
		else if (type == AttackMotionStreakType.Heal) {
			_draw = new FMotionStreakSprite("Futile_White", 10, (float x) => {
				return 8 * Mathf.Sin(1 * x * Mathf.PI);
			}, (float x) => {
				return new Color(0.4f, 0.5f, 1, alphaBase * Mathf.Sin(1 * x * Mathf.PI));
			});
			_particlesAction = HealParticles;
			_countdown = 11;
		}
		else if (type == AttackMotionStreakType.Black || type == AttackMotionStreakType.BlackParticles) {
			_draw = new FMotionStreakWithBorderSprite("Futile_White", 10, (float x) => {
				return 14 * Mathf.Sin(1 * x * x * x * Mathf.PI);
			}, (float x) => {
				return new Color(0, 0, 0, alphaBase * Mathf.Sin(1 * x * Mathf.PI));
			}, (float x) => {
				return 3 * Mathf.Sin(1 * x * Mathf.PI);
			}, (float x) => {
				return new Color(1, 1, 0, alphaBase * 0.5f * Mathf.Sin(1 * x * Mathf.PI));
			});
			_countdown = 11;
			if (type == AttackMotionStreakType.BlackParticles) {
				_particlesAction = DustParticles;
			}
		}
		else if (type == AttackMotionStreakType.Arrow) {
			// Arrows pass 2 instead of 10 as the second streak argument and keep only 3 countdown
			// frames.
			_draw = new FMotionStreakWithBorderSprite("Futile_White", 2, (float x) => {
				return 2.5f * Mathf.Sin(1 * x * x * x * Mathf.PI);
			}, (float x) => {
				return new Color(0.2f, 0.2f, 0.2f, alphaBase * Mathf.Sin(1 * x * Mathf.PI));
			}, (float x) => {
				return 3 * Mathf.Sin(1 * x * Mathf.PI);
			}, (float x) => {
				return new Color(0.75f, 0.75f, 1, alphaBase * Mathf.Sin(1 * x * Mathf.PI));
			});
			_countdown = 3;
		}
		else if (type == AttackMotionStreakType.RedArrow) {
			_draw = new FMotionStreakWithBorderSprite("Futile_White", 2, (float x) => {
				return 2.5f * Mathf.Sin(1 * x * x * x * Mathf.PI);
			}, (float x) => {
				return new Color(1, 0.8f, 0.8f, alphaBase * Mathf.Sin(1 * x * Mathf.PI));
			}, (float x) => {
				return 3 * Mathf.Sin(1 * x * Mathf.PI);
			}, (float x) => {
				return new Color(1, 0.1f, 0.1f, alphaBase * Mathf.Sin(1 * x * Mathf.PI));
			});
			_countdown = 3;
		}
		else if (type == AttackMotionStreakType.Red) {
			_draw = new FMotionStreakSprite("Futile_White", 10, (float x) => {
				return 12 * Mathf.Sin(1 * x * Mathf.PI);
			}, (float x) => {
				return new Color(1, 0.1f, 0.1f, alphaBase * Mathf.Sin(1 * x * Mathf.PI));
			});
			_countdown = 11;
		}
		else if (type == AttackMotionStreakType.RedParticles) {
			_draw = new FMotionStreakSprite("Futile_White", 10, (float x) => {
				return 12 * Mathf.Sin(1 * x * Mathf.PI);
			}, (float x) => {
				return new Color(1, 0.1f, 0.1f, alphaBase * Mathf.Sin(1 * x * Mathf.PI));
			});
			_countdown = 11;
			_particlesAction = RedParticles;
		}
		else if (type == AttackMotionStreakType.PinkParticles) {
			_draw = new FMotionStreakSprite("Futile_White", 10, (float x) => {
				return 12 * Mathf.Sin(1 * x * Mathf.PI);
			}, (float x) => {
				return new Color(1f, 0.66f, 1f, alphaBase * Mathf.Sin(1 * x * Mathf.PI));
			});
			_countdown = 11;
			_particlesAction = PinkParticles;
		}
		else if (type == AttackMotionStreakType.PoisonParticles) {
			// Particle-only types build no streak and have a zero countdown, so they are removed
			// within about two frames after the path ends; until then their particles follow the
			// cursor.
			_particlesAction = PoisonParticles;
			_countdown = 0;
		}
		else if (type == AttackMotionStreakType.BloodParticles) {
			_particlesAction = BloodParticles;
			_countdown = 0;
		}
		else if (type == AttackMotionStreakType.FireParticles) {
			_particlesAction = FireParticles;
			_countdown = 0;
		}

		if (_draw != null) {
			AddChild(_draw);
		}
	}

	protected void BloodParticles(Vector2 pos) {
		// The only particle effect that uses _dir.
		FxParticles.DustImpact(pos, _dir, 1, 5, 3);
	}

	protected void DustParticles(Vector2 pos) {
		FxParticles.Dust(pos, 5, 10f, 0.4f);
	}

	/// <summary>
	/// Returns 6 points that descend diagonally onto the target's attack position. Point i (from 5
	/// down to 0) is offset by (-(radius + 5)·i, radius·i). With radius 10 the first point is 75
	/// left of and 50 above the target, and the last point is the target itself.
	/// </summary>
	public static List<Vector2> FireBall(GridTile tile, float radius) {
		var points = new List<Vector2>();
		var pos = tile.GetGlobalAttackPos();

		for (int i = 5; i >= 0; i--) {
			points.Add(new Vector2(pos.x - radius * i - i*5, pos.y + radius * i));
		}

		return points;
	}

	protected void FireParticles(Vector2 pos) {
		FxParticles.Fire(pos, 5, 20f, 0.25f);
	}

	public override void HandleAddedToStage() {
		// Subscribing here and unsubscribing in HandleRemovedFromStage means HandleUpdate runs
		// only while the path is on stage.
		Futile.instance.SignalUpdate += HandleUpdate;

		base.HandleAddedToStage();
	}


	public override void HandleRemovedFromStage() {
		Futile.instance.SignalUpdate -= HandleUpdate;

		base.HandleRemovedFromStage();
	}

	/// <summary>
	/// Each call advances the cursor one step. A segment takes _split frames: one frame snaps to
	/// its start point, then _split - 1 frames add _inc. With 3 points and split 4, the cursor sits
	/// on points[0], adds _inc three times, snaps to points[1], and so on.
	/// </summary>
	protected void HandleUpdate() {
		if (_index < _points.Count) {
			if (_innerIndex >= _split - 1) {
				_innerIndex = 0;
				_index++;
				if (_index < _points.Count) {
					_cursor = _points[_index];
					// At the last point there is no next point, so _inc keeps its old value; the
					// next frame takes the end branch and does not use it.
					if (_index + 1 < _points.Count) {
						Vector2 to = _points[_index + 1];
						_inc = (to - _cursor) / _split;
					}
				}
			} else if (_index == _points.Count - 1) {
				// The frame after the snap to the final point (when _split > 1) ends the walk:
				// _index moves past the list and the end action fires.
				_index++;
				_countdown--;

				CallEndAction();

			} else {
				_cursor += _inc;
				_innerIndex++;
			}
		} else {
			// After the walk the cursor stays on the last point while the countdown runs, so the
			// streak keeps receiving that position; with an empty point list it stays at
			// Vector2.zero.
			_countdown--;
			if (_countdown <= 0) {
				RemoveFromContainer();
			}

			// Called every frame, but it fires only once. It covers the cases that skip the branch
			// above, such as a _split of 1 or an empty point list.
			CallEndAction();
		}

		// Pushed on every frame, including the countdown frames after the end.
		if (_draw != null) {
			_draw.PushPosition(_cursor);
		}
		if (_particlesAction != null) {
			_particlesAction(_cursor);
		}
	}

	/// <summary>
	/// Both fields are cleared after the call, so later calls do nothing and the object reference
	/// is released.
	/// </summary>
	protected void CallEndAction() {
		if (_endAction != null) {
			_endAction(_endActionObject);

			_endActionObject = null;
			_endAction = null;
		}
	}

	/// <summary>
	/// Returns 6 evenly spaced points from the source tile to the target, both ends included. The
	/// start is shifted at random by up to ±startPostVariance on each axis. For example, (0,0) to
	/// (100,50) gives steps of (20,10).
	/// </summary>
	public static List<Vector2> Heal(GridTile fromTile, GridTile tile, float startPostVariance = 0) {
		var points = new List<Vector2>();
		var to = tile.GetGlobalAttackPos();
		var pos0 = fromTile.GetGlobalAttackPos();

		pos0.x += RXRandom.Range(-startPostVariance, startPostVariance);
		pos0.y += RXRandom.Range(-startPostVariance, startPostVariance);

		Vector2 dif = to - pos0;

		for (int i = 0; i <= 5; i++) {
			points.Add(pos0 + dif * i / 5f);
		}

		return points;
	}

	protected void HealParticles(Vector2 pos) {
		FxParticles.Stars(pos, 10, 30, healColor, healColorVariance, 1.0f, false);
	}

	/// <summary>
	/// Builds a jagged bolt that ends at the target. Without fromTile it starts at the screen
	/// corner opposite the target's quadrant (a target at x &gt; 0 gives the left edge) and adds a
	/// first point one bolt-length beyond that corner. With fromTile it starts at that tile.
	/// </summary>
	public static List<Vector2> Lightning(GridTile tile, GridTile fromTile = null) {
		var points = new List<Vector2>();
		var pos = tile.GetGlobalAttackPos();
		var attackPos = Vector2.zero;

		if (fromTile != null) {
			attackPos = fromTile.GetGlobalAttackPos();
		}
		else {
			if (pos.x > 0) {
				attackPos.x = -Futile.screen.halfWidth;
			}
			else {
				attackPos.x = Futile.screen.halfWidth;
			}

			if (pos.y > 0) {
				attackPos.y = -Futile.screen.halfHeight;
			}
			else {
				attackPos.y = Futile.screen.halfHeight;
			}
		}

		Vector2 dif = pos - attackPos;
		int points_count = 6;

		if (fromTile != null) {
			points.Add(attackPos);
			// Scales the point count by the distance relative to the larger half-extent of the
			// screen, with a minimum of 3. For example, a distance of 200 with halfWidth 480 gives
			// (int)2.5 = 2, which is raised to 3.
			points_count = (int)(6 * dif.magnitude / Mathf.Max(Futile.screen.halfWidth, Futile.screen.halfHeight));
			if (points_count < 3) {
				points_count = 3;
			}
		}
		else {
			points.Add(attackPos - dif);
		}

		Vector2 point_dif = dif * 1f / points_count;
		Vector2 point = attackPos;

		if (fromTile != null) {
			// Intermediate point i is offset by a random unit vector times 5·(count-1-i), or 20·
			// in the screen-corner case. The wobble shrinks toward the target, and the last
			// intermediate point has none.
			for (int i = 0; i < points_count; i++) {
				point = attackPos + i * point_dif + RXRandom.Vector2Normalized() * 5 * (points_count - 1 - i);
				points.Add(point);
			}
		}
		else {
			for (int i = 0; i < points_count; i++) {
				point = attackPos + i * point_dif + RXRandom.Vector2Normalized() * 20 * (points_count - 1 - i);
				points.Add(point);
			}
		}

		// The target is appended last so the bolt always ends exactly on it.
		points.Add(pos);

		return points;
	}

	public static List<Vector2> Line(Vector2 fromPos, Vector2 toPos) {
		// The midpoint splits the path into two segments, so walking it takes 2·split frames.
		return new List<Vector2> { fromPos, (fromPos + toPos)*0.5f, toPos };
	}

	public static List<Vector2> Line(GridTile tile, Vector2 inc, bool globalPos = false) {
		Vector2 center;
		// Without globalPos the line starts at Vector2.zero, the origin of the space the path is
		// drawn in, rather than at the tile's position.
		if (globalPos) {
			center = tile.GetGlobalAttackPos();
		}
		else {
			center = Vector2.zero;
		}
		return LineFromAdd(center, inc);
	}

	public static List<Vector2> LineFromAdd(Vector2 center, Vector2 inc) {
		return new List<Vector2> { center, center + inc*0.5f, center + inc };
	}

	protected void PinkParticles(Vector2 pos) {
		FxParticles.Poison(pos, 6, 30f, pinkColor, 0.35f);
	}

	/// <summary>
	/// Builds an outward spiral of 17 points. The radius grows linearly from 0 to 16/17 of radius,
	/// while the angle starts at a random value and turns 3π/15 (36°) per point in a random
	/// direction, about 1.6 turns in all.
	/// </summary>
	public static List<Vector2> Poison(Vector2 center, float radius) {
		int COUNT = 17;
		var points = new List<Vector2>();

		var angle = Mathf.PI * 2 * RXRandom.Float();
		var angleInc = Mathf.PI * 3 / (COUNT - 2) * (RXRandom.Float() >= 0.5f ? 1 : -1);

		for (int i = 0; i < COUNT; i++ ) {
			var curRadius = radius * i / COUNT;
			points.Add(new Vector2(center.x + (float)(System.Math.Cos(angle) * curRadius), center.y + (float)(System.Math.Sin(angle) * curRadius)));
			angle += angleInc;
		}

		return points;
	}

	protected void PoisonParticles(Vector2 pos) {
		FxParticles.Poison(pos, 2, 3f);
	}

	protected void RedParticles(Vector2 pos) {
		FxParticles.Poison(pos, 6, 30f, redColor, 0.35f);
	}

	/// <summary>
	/// Returns 14 points tracing an octagon-like loop of half-size radius around the origin, with
	/// corners cut at radius·0.6. The loop runs from the left side over the top, down the right,
	/// under the bottom and back up the left; it ends past its start by repeating the second point.
	/// </summary>
	public static List<Vector2> Swing(GridTile tile, float radius) {
		var points = new List<Vector2>();
		var center = Vector2.zero;
		float radiusScale = 0.6f;

		points.Add(new Vector2(center.x - radius, center.y));
		points.Add(new Vector2(center.x - radius, center.y + radius * radiusScale));

		points.Add(new Vector2(center.x - radius * radiusScale, center.y + radius));
		points.Add(new Vector2(center.x, center.y + radius));
		points.Add(new Vector2(center.x + radius * radiusScale, center.y + radius));

		points.Add(new Vector2(center.x + radius, center.y + radius * radiusScale));
		points.Add(new Vector2(center.x + radius, center.y));
		points.Add(new Vector2(center.x + radius, center.y - radius * radiusScale));

		points.Add(new Vector2(center.x + radius * radiusScale, center.y - radius));
		points.Add(new Vector2(center.x, center.y - radius));
		points.Add(new Vector2(center.x - radius * radiusScale, center.y - radius));

		points.Add(new Vector2(center.x - radius, center.y - radius * radiusScale));
		points.Add(new Vector2(center.x - radius, center.y));
		points.Add(new Vector2(center.x - radius, center.y + radius * radiusScale));

		return points;
	}

	/// <summary>
	/// Colors passed to the particle helpers by HealParticles, PinkParticles and RedParticles.
	/// </summary>
	private static Color healColor = new Color(0.5f, 0.5f, 1f);
	private static Color healColorVariance = new Color(0.5f, 0.5f, 0.5f);
	private static Color pinkColor = new Color(1f, 0.3f, 0.8f);
	private static Color redColor = new Color(1f, 0.3f, 0.3f);
	
}
