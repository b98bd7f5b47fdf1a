/*
 * Runs a grid tile that holds one Character, whose life, attack and defense live in the
 * CharacterData reached through _character. On a swipe, CanMergeOnTile decides whether this tile
 * may move onto another and counts what it accepts; ResetLineSwiping clears those counts for each
 * new line. Merge then either applies a ProgressTile's action or fuses two character tiles of
 * equal type1 into one tile one type higher. The walls-protection flag blocks fights and merges,
 * puts the character to sleep and swaps the background. SerializeSuite and DeserializeSuite must
 * keep the same field order. The characterData property dereferences _character, so it needs
 * CreateViewHierarchy or DeserializeSuite to have run first.
 */
using System;
using System.IO;
using UnityEngine;

public class CharacterTile : GridTile
{
	/// <summary>
	/// Counts non-null tiles accepted by CanMergeOnTile in the current swipe line. Once it is above
	/// zero, later checks refuse every tile in three-style swipe mode and refuse non-character
	/// tiles otherwise.
	/// </summary>
	protected int _canMergeCount;

	protected int _canMergeNullCount;

	protected Character _character;

	/// <summary>
	/// Counts non-null tiles merged into this one since the last ResetLineSwiping.
	/// </summary>
	protected int _mergeCount;

	protected FSprite _wallsBg;

	/// <summary>
	/// Read by the fight and merge checks, so SetWallsProtection sets it at once even when the
	/// visual change is delayed.
	/// </summary>
	protected bool _wallsProtection;

	/// <summary>
	/// Highest type1 reached by this tile or by any character merged into it; it is not lowered by
	/// CheckDowngrade and is serialized.
	/// </summary>
	public int maxType1;

	/// <summary>
	/// Compared with the session's current hero index to choose a background alpha of 1 (equal) or
	/// 0.5 (different); written since format version 2.
	/// </summary>
	public int param0;

	/// <summary>
	/// -1 keeps the remaining life from the JSON data; zero or more overrides it, but only when
	/// CreateViewHierarchy first creates the character.
	/// </summary>
	public int startWithRemainingLife;

	public bool isrumor;

	public bool UpgradeState;

	public CharacterTile(Grid grid, int r, int c) : base(grid, r, c)
	{
		startWithRemainingLife = -1;
		_type0 = TileType.Character;
		param0 = 0;
	}

	public override void Bye()
	{
		if (_character != null)
		{
			_character.Bye();
		}
		base.Bye();
	}

	/// <summary>
	/// Fights happen only between two character tiles when neither is behind walls. Non-friends may
	/// always fight; friends may fight only when this tile's type1 is below 19.
	/// </summary>
	public override bool CanFightWithTile(GridTile tile)
	{
		if (!_wallsProtection)
		{
			CharacterTile characterTile = tile as CharacterTile;
			if (characterTile != null)
			{
				if (characterTile._wallsProtection)
				{
					return false;
				}
				if (!characterData.IsFriendWith(characterTile.characterData))
				{
					return true;
				}
				if (type1 < 19)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// The order of checks sets precedence. An empty target cell is always allowed and counted
	/// apart. A night attack onto a ProgressTile is accepted before the walls check, so a protected
	/// tile still takes it. Character merges need an equal type1 of at least 19 and no walls on
	/// either side. Example: two unprotected tiles of type1 20, first check in the swipe, gives
	/// true and a count of 1.
	/// </summary>
	public override bool CanMergeOnTile(GridTile tile, bool justEntered = false, bool IsRumor = false, bool IsNightAttack = false)
	{
		if (mergedInTurn && Config.SWIPE_MODE_THREES)
		{
			return false;
		}
		// In a rumor check, a tile at 19 or above clears the target's flag and refuses the move.
		if (type1 >= 19 && IsRumor && tile != null)
		{
			tile.isRoumor = false;
			return false;
		}
		CharacterTile characterTile = tile as CharacterTile;
		if (tile == null)
		{
			_canMergeNullCount++;
			return true;
		}
		if (_canMergeCount > 0)
		{
			if (Config.SWIPE_MODE_THREES)
			{
				return false;
			}
			if (characterTile == null)
			{
				return false;
			}
		}
		if (IsNightAttack && tile != null && tile is ProgressTile)
		{
			isNightAttack = true;
			_canMergeCount++;
			return true;
		}
		if (_wallsProtection)
		{
			return false;
		}
		if (tile is ProgressTile)
		{
			_canMergeCount++;
			return true;
		}
		if (characterTile == null || type1 < 19 || type1 != characterTile.type1)
		{
			return false;
		}
		if (characterTile._wallsProtection)
		{
			return false;
		}
		_canMergeCount++;
		return true;
	}

	public void CheckDowngrade()
	{
		float lifeRatio;
		// Each pass drops type1 by one and resets life to the lower type's value, which is what
		// can lift the ratio above 0.5 and end the loop. The loop also stops when UpgradeState is
		// off or no lower character exists.
		for (lifeRatio = characterData.LifeRatio(); lifeRatio <= 0.5f; lifeRatio = characterData.LifeRatio())
		{
			if (UpgradeState)
			{
				int lowerType1 = _type1 - 1;
				JsonCharacter character = Level.Instance.GetCharacter(lowerType1);
				if (character == null)
				{
					break;
				}
				_type1 = lowerType1;
				_character.ChangeElementName(character.GetAsset());
				if (!_wallsProtection)
				{
					SetBg(new FSprite(character.GetBgAsset()), false);
				}
				characterData.life = Level.Instance.GetCharacter(_type1).GetLife();
				_character.UpdateStatus();
				continue;
			}
			break;
		}
	}

	public override void CleanBeforeExit()
	{
		base.CleanBeforeExit();
		if (_character != null)
		{
			_character.CleanBeforeExit();
		}
	}

	public override void CreateViewHierarchy()
	{
		CreateViewHierarchy(Level.Instance.GetCharacter(_type1));
	}

	/// <summary>
	/// The Character is created only once; later calls reuse it and its data but still reset the
	/// node, the background and type1 from the JSON id.
	/// </summary>
	public void CreateViewHierarchy(JsonCharacter jsonCharacter)
	{
		_type1 = jsonCharacter.id;
		maxType1 = Mathf.Max(_type1, maxType1);
		if (_character == null)
		{
			CharacterData characterData = new CharacterData(jsonCharacter);
			if (startWithRemainingLife >= 0)
			{
				characterData.remainingLife = startWithRemainingLife;
			}
			_character = Character.GetNewCharacter(characterData, jsonCharacter.GetAsset(), this);
			characterData.character = _character;
		}
		SetNode(_character, _character.width);
		if (!_wallsProtection)
		{
			SetBg(new FSprite(jsonCharacter.GetBgAsset()), false);
		}
		else
		{
			_character.SetSleep(true);
		}
	}

	/// <summary>
	/// The base call leaves _type1 set, and a fresh Character is built from it. The fields that
	/// follow are read in the order SerializeSuite wrote them. Version 0 data leaves param0 at 0
	/// and maxType1 unchanged.
	/// </summary>
	public override void DeserializeSuite(BinaryReader br, int version, bool init = true)
	{
		base.DeserializeSuite(br, version, init);
		JsonCharacter character = Level.Instance.GetCharacter(_type1);
		CharacterData characterData = new CharacterData(character);
		_character = Character.GetNewCharacter(characterData, character.GetAsset(), this);
		characterData.character = _character;
		if (version >= 2)
		{
			param0 = br.ReadInt32();
		}
		else
		{
			param0 = 0;
		}
		if (version >= 1)
		{
			maxType1 = br.ReadInt32();
		}
		this.characterData.DeserializeSuite(br);
		if (init)
		{
			_character.UpdateStatus();
		}
	}

	/// <summary>
	/// ImproveAttackTo decides whether the weapon is kept. The sound follows val: below 4, 4 to 7,
	/// or 8 and up; val 5 plays the middle one.
	/// </summary>
	public void EatAttack(int val)
	{
		if (_character.characterData.ImproveAttackTo(val))
		{
			if (val < 4)
			{
				FSoundManager.PlaySound("daguedraw0");
			}
			else if (val < 8)
			{
				FSoundManager.PlaySound("smallsworddraw0");
			}
			else
			{
				FSoundManager.PlaySound("sworddraw0");
			}
			if (_type1 < 19)
			{
				TutoManager.instance.RequestShowTutoEndOfTurn(TutoType.PickWeapon, _character.status.attackLabel, new Vector2(Config.tileSize * 0.1f, Config.tileSize * 0.16f), null, null, 20f);
			}
		}
		else
		{
			FSoundManager.PlaySound("trash0");
			if (_type1 < 19)
			{
				TutoManager.instance.RequestShowTutoEndOfTurn(TutoType.ItemIgnored, null, Vector2.zero, null, null, 50f);
			}
		}
		// Session stats and achievements are recorded for type1 below 19 even when the item was
		// discarded.
		if (_type1 < 19)
		{
			GenericProgressData.Instance.currentGameSession.PickWeapon(val);
			_grid.WeaponAchievement(val);
		}
	}

	/// <summary>
	/// Same pattern as EatAttack, with a single kept-item sound.
	/// </summary>
	public void EatDefense(int val)
	{
		if (_character.characterData.ImproveDefenseTo(val))
		{
			FSoundManager.PlaySound("pickupshield0");
			if (_type1 < 19)
			{
				TutoManager.instance.RequestShowTutoEndOfTurn(TutoType.PickShield, _character.status.defenseLabel, new Vector2(-Config.tileSize * 0.1f, Config.tileSize * 0.16f), null, null, 20f);
			}
		}
		else
		{
			FSoundManager.PlaySound("trash0");
			if (_type1 < 19)
			{
				TutoManager.instance.RequestShowTutoEndOfTurn(TutoType.ItemIgnored, null, Vector2.zero, null, null, 50f);
			}
		}
		if (_type1 < 19)
		{
			GenericProgressData.Instance.currentGameSession.PickShield(val);
			_grid.ShieldAchievement(val);
		}
	}

	public void EatHeal(int val)
	{
		_character.characterData.Heal(val);
		if (_type1 < 19)
		{
			GenericProgressData.Instance.currentGameSession.PickFood(val);
			_grid.FoodAchievement(val);
		}
	}

	public override void EndOfTurn()
	{
		base.StartOfTurn();
		_character.characterData.EndOfTurn(1);
	}

	/// <summary>
	/// Hooked to the per-frame signal by WillDie, so it emits blood every frame until
	/// HandleRemovedFromStage unhooks it.
	/// </summary>
	protected void HandleDieUpdate()
	{
		FxParticles.Blood(GetPosition(), 1, Config.tileSize * 0.25f, 2f, 6f);
	}

	public override void HandleRemovedFromStage()
	{
		Futile.instance.SignalUpdate -= HandleDieUpdate;
		base.HandleRemovedFromStage();
	}

	/// <summary>
	/// Life bonus per level: 1, 6, 15, 32, 65, then doubled plus one per level past 4, e.g. level 5
	/// gives 131, level 6 gives 263; the second value is the effect's duration in seconds.
	/// </summary>
	public void ImproveMaxLife(int level)
	{
		// A negative level leaves the bonus and fx duration at 0, but the status update and effect
		// still run.
		int lifeBonus = 0;
		float fxDuration = 0f;
		if (level == 0)
		{
			lifeBonus = 1;
			fxDuration = 0.25f;
		}
		else if (level == 1)
		{
			lifeBonus = 6;
			fxDuration = 0.5f;
		}
		else if (level == 2)
		{
			lifeBonus = 15;
			fxDuration = 0.8f;
		}
		else if (level == 3)
		{
			lifeBonus = 32;
			fxDuration = 1f;
		}
		else if (level == 4)
		{
			lifeBonus = 65;
			fxDuration = 1f;
		}
		else if (level >= 5)
		{
			lifeBonus = 65;
			// Runs level minus 4 times, doubling and adding one on each pass.
			for (int i = 4; i < level; i++)
			{
				lifeBonus *= 2;
				lifeBonus++;
			}
			fxDuration = 1f;
		}
		characterData.life += lifeBonus;
		_character.UpdateStatus();
		_character.status.MaxLifeImprovedFx(fxDuration);
	}

	public override void Merge(GridTile tile, bool IsNightAttack)
	{
		// Set even when tile is null, so in three-style swipe mode CanMergeOnTile refuses further
		// merges this turn.
		mergedInTurn = true;
		if (tile != null)
		{
			_mergeCount++;
			ProgressTile progressTile = tile as ProgressTile;
			if (progressTile != null)
			{
				// The ProgressTile action gets argument 2 only for type1 0 on a night attack;
				// every other case passes 1.
				if (type1 == 0 && IsNightAttack)
				{
					progressTile.MergeActionOnCharacter(this, 2);
					_character.UpdateStatusMerge(tile);
					_character.UpdateStatus();
				}
				else
				{
					progressTile.MergeActionOnCharacter(this, 1);
					_character.UpdateStatusMerge(tile);
					_character.UpdateStatus();
				}
			}
			else
			{
				CharacterTile characterTile = tile as CharacterTile;
				if (characterTile != null)
				{
					// Records where the absorbed tile went; the fused tile keeps the higher attack
					// and defense, takes the new type's max life and sums remaining life. Example:
					// attack 3 and 5 gives 5; remaining life 4 and 6 gives 10.
					tile.mergedIntoTile = this;
					FSoundManager.PlaySound("skeletonmerge0");
					_type1++;
					maxType1 = Mathf.Max(_type1, maxType1);
					maxType1 = Mathf.Max(maxType1, characterTile.maxType1);
					JsonCharacter character = Level.Instance.GetCharacter(_type1);
					_character.ChangeElementName(character.GetAsset());
					if (!_wallsProtection)
					{
						SetBg(new FSprite(character.GetBgAsset()), false);
					}
					characterData.attack = Math.Max(characterData.attack, characterTile.characterData.attack);
					characterData.defense = Math.Max(characterData.defense, characterTile.characterData.defense);
					characterData.life = Level.Instance.GetCharacter(_type1).GetLife();
					characterData.remainingLife += characterTile.characterData.remainingLife;
					_character.UpdateStatus();
				}
			}
		}
	}

	public void OverwriteCharacterData(CharacterData data)
	{
		_character.OverwriteCharacterData(data);
	}

	public override void ResetLineSwiping(bool init = false)
	{
		base.ResetLineSwiping(init);
		_mergeCount = 0;
		_canMergeCount = 0;
		_canMergeNullCount = 0;
	}

	/// <summary>
	/// Format version 2: version, type0, type1, param0, maxType1, then character data.
	/// </summary>
	public override void SerializeSuite(BinaryWriter bw)
	{
		bw.Write(2);
		bw.Write((int)_type0);
		bw.Write(_type1);
		bw.Write(param0);
		bw.Write(maxType1);
		characterData.SerializeSuite(bw);
	}

	/// <summary>
	/// Does nothing if the state is unchanged. Sounds play only for type1 up to 18. A delay of
	/// exactly 0 updates at once with the delayed background swap, a negative delay swaps it at
	/// once, and a positive delay schedules the animated update. Unprotecting also restores the
	/// fight element and shakes the character.
	/// </summary>
	public void SetWallsProtection(bool protect, float delay = 0f)
	{
		if (_wallsProtection != protect)
		{
			if (_type1 <= 18)
			{
				if (protect)
				{
					FSoundManager.PlaySound("eat0", 0.7f, false, false);
				}
				else
				{
					FSoundManager.PlaySound("wakeup1", 0.9f, false, false);
				}
			}
			_wallsProtection = protect;
			if (delay <= 0f)
			{
				UpdateWallsProtection(delay == 0f);
			}
			else
			{
				Futile.instance.StartDelayedCallback(UpdateWallsProtectionAnimated, delay);
			}
			if (_character != null)
			{
				if (_character.status != null)
				{
					_character.status.Off(protect);
				}
				if (!protect)
				{
					_character.SetFightElement(1f);
					ShakeUtil.Go(_character, 1f, 1f);
				}
			}
		}
	}

	public void ToggleWallsProtection()
	{
		SetWallsProtection(!_wallsProtection, 0f);
	}

	/// <summary>
	/// The castle sprite is created once, reused, and scaled so its texture width matches the grid
	/// tile size. Unprotecting builds a fresh background for the current type1 and resets speed.
	/// </summary>
	protected void UpdateWallsProtection(bool animated = true)
	{
		if (_wallsProtection)
		{
			if (_character != null)
			{
				_character.SetSleep(true);
			}
			if (_wallsBg == null)
			{
				_wallsBg = new FSprite("bg_castle");
			}
			float scale = _grid.tileSize / _wallsBg.textureRect.width;
			_wallsBg.scaleY = scale;
			_wallsBg.scaleX = scale;
			_wallsBg.alpha = ((param0 != GenericProgressData.Instance.currentGameSession.currentHeroIndex) ? 0.5f : 1f);
			if (animated)
			{
				SetBgWithDelay(_wallsBg);
			}
			else
			{
				SetBg(_wallsBg, true);
			}
		}
		else
		{
			if (_character != null)
			{
				_character.SetSleep(false);
			}
			FSprite bg = new FSprite(Level.Instance.GetCharacter(_type1).GetBgAsset());
			bg.alpha = ((param0 != GenericProgressData.Instance.currentGameSession.currentHeroIndex) ? 0.5f : 1f);
			if (animated)
			{
				SetBgWithDelay(bg);
			}
			else
			{
				SetBg(bg, true);
			}
			ResetSpeed();
		}
	}

	protected void UpdateWallsProtectionAnimated()
	{
		UpdateWallsProtection();
	}

	public void WillDie()
	{
		_character.WillDie();
		Futile.instance.SignalUpdate += HandleDieUpdate;
	}

	public Character character
	{
		get
		{
			return _character;
		}
	}

	/// <summary>
	/// Throws NullReferenceException while _character is null.
	/// </summary>
	public CharacterData characterData
	{
		get
		{
			return _character.characterData;
		}
	}

	public bool wallsProtection
	{
		get
		{
			return _wallsProtection;
		}
	}
}
