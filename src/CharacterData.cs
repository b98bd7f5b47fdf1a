/*
 * Holds one character's combat state (attack, defense, maximum and remaining life, turn count,
 * name and two skill lists) and the floating labels that report hits on it. The constructor builds
 * stats from a JsonCharacter plus grade bonus tables on Main.instance, then rolls its skills.
 * AttackEnemy, Heal and the Improve methods change stats through the clamping properties at the
 * end of the class, and EndOfTurn ages temporary skills. SerializeSuite and DeserializeSuite write
 * and read the same field order, and Clone chains them to copy a character through memory.
 */
using System;
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class CharacterData
{

	/// <summary>
	/// Running totals shown on the damage and heal labels while each label is alive; the label's
	/// delayed callback resets them to 0.
	/// </summary>
	protected int _currentDamageLabelCount;
	protected int _currentHealLabelCount;
	protected FLabel _damageLabel;
	protected FDelayedCallback _damageLabelTimer;
	protected FLabel _healLabel;
	protected FDelayedCallback _healLabelTimer;
	/// <summary>
	/// Current life. IsDead treats 0 or less as dead, Heal caps it at _life, and LifeDecrease and
	/// the remainingLife setter keep it at 0 or above.
	/// </summary>
	protected int _remainingLife;
	public Character character;
	/// <summary>
	/// AddPermanentSkill keeps at most one entry per skill kind; DeserializeSuite adds entries
	/// without that check.
	/// </summary>
	public List<SkillBase> permanentSkills;
	public List<TemporarySkill> temporarySkills;
	public int turns;

    public static Color CRITICAL_COLOR = new Color( 1f, 0.5F, 0.25F);
	public static Color DAMAGE_COLOR = new Color( 1f, 0.5F, 0.25F);
    public static Color DODGE_COLOR = new Color(0.4F, 1, 1);
	public static Color HEAL_COLOR = new Color(0.4F, 0.6F, 1f);
    public string _nameLabel;
    public bool IsNightAttack;
    public int Grade;
    public int ID;
	public int _attack;
	public int _defense;
	public int _life;


	public CharacterData (JsonCharacter jsonCharacter)
	{
        // Grade stays 0 when there is no JSON, so an instance built from null still picks up any
        // bonus row whose grade is 0.
        Grade = jsonCharacter != null ? jsonCharacter.Grades() : 0;
        // Grade, AddDefense, AddAttack and AddLife on Main.instance are read as parallel lists
        // indexed together. Every row matching the grade applies: attack and defense are summed,
        // and life is assigned from the row.
        for (int i = 0; i < Main.instance.Grade.Count; i++)
        {
            if (Grade == Main.instance.Grade[i])
            {
                _defense += Main.instance.AddDefense[i];
                _attack += Main.instance.AddAttack[i];
                _life = Main.instance.AddLife[i];
            }
        }
        permanentSkills = new List<SkillBase>();
        temporarySkills = new List<TemporarySkill>();
        ID = jsonCharacter != null ? jsonCharacter.id : 0;

        if (jsonCharacter != null)
        {
            // JSON life is added on top of the grade bonus. Remaining life starts full but never
            // below 1, so a character whose total life is zero or negative still begins alive.
            _life += jsonCharacter.GetLife();
            _remainingLife = _life;
            if (_remainingLife < 1)
            {
                _remainingLife = 1;
            }
            InitSkillsFromJson(jsonCharacter, false);
        }
        // Without JSON, remaining life stays 0 and Name stays null until DeserializeSuite fills
        // them, which is how Clone uses this path.
        if (jsonCharacter == null)
        {
            return;
        }
        // Name is picked by id range. Ids 1 to 18 and negative ids get a single space. Ids 19 to
        // 998 look up the parallel Main.instance.ID/Name lists, where the last match wins. Ids
        // 1000 and up get "2", and 0 gets "1". Id 999 matches no branch and leaves the name null.
        if (jsonCharacter.id < 19 && jsonCharacter.id != 0)
        {
            _nameLabel = " ";
        }
        else if (jsonCharacter.id >= 19 && jsonCharacter.id < 999)
        {
            for (int i = 0; i < Main.instance.ID.Count; i++)
            {
                if (jsonCharacter.id == Main.instance.ID[i])
                {
                    _nameLabel = Main.instance.Name[i];
                }
            }
        }
        else if (jsonCharacter.id >= 1000)
        {
            Name = "2";
        }
        else if (jsonCharacter.id == 0)
        {
            Name = "1";
        }
    }
	
	public void AddPermanentSkill (CharacterDataSkills s)
	{
		AddPermanentSkill (s, string.Empty);
	}
	
	/// <summary>
	/// Ignores a skill whose kind is already present, so the first skill added keeps its name and
	/// parameter.
	/// </summary>
	public void AddPermanentSkill (SkillBase skill)
	{
		if (PermanentSkillsListContains (skill.skill) < 0) {
			permanentSkills.Add (skill);
		}
	}
	
	public void AddPermanentSkill (CharacterDataSkills s, string name)
	{
		AddPermanentSkill (s, name, -1f);
	}
	
	public void AddPermanentSkill (CharacterDataSkills s, string name, float param0)
	{
		AddPermanentSkill (new SkillBase (s, name, param0));
	}
	
	public void AddTemporarySkill (CharacterDataSkills s, int turns_)
	{
		AddTemporarySkill (s, turns_, turns_, -1f);
	}
	
	/// <summary>
	/// A new skill starts with turns_ remaining; an existing skill of the same kind gets turns_
	/// added. A maxTurns of 0 or more caps the remaining turns and becomes the stored maximum. A
	/// negative maxTurns raises the stored maximum to the remaining turns when those exceed it.
	/// Example: 3 remaining plus 2 with maxTurns 4 gives 5, which is clamped to 4.
	/// </summary>
	public void AddTemporarySkill (CharacterDataSkills s, int turns_, int maxTurns, float param0 = -1f)
	{
		TemporarySkill tmpSkill;
		int skillIndex = TemporarySkillsListContains (s);
		if (skillIndex < 0) {
			tmpSkill = new TemporarySkill (s, turns_);
			temporarySkills.Add (tmpSkill);
		} else {
			tmpSkill = temporarySkills [skillIndex];
			tmpSkill.remainingTurns += turns_;
		}
		
		// override parameter
		tmpSkill.param0 = param0;
		
		if (maxTurns >= 0) {
			if (tmpSkill.remainingTurns > maxTurns) {
				tmpSkill.remainingTurns = maxTurns;
			}
		} else if (tmpSkill.remainingTurns > tmpSkill.maxTurns) {
			maxTurns = tmpSkill.remainingTurns;
		}
		tmpSkill.maxTurns = maxTurns;
	}
	
	public void AttackEnemy (CharacterData enemy, GridTile tile , bool IsRumor)
	{
		

        // With IsRumor set, tiles whose type1 is below 19 end the attack before any stat changes.
        if (IsRumor && tile.type1 < 19)
        {
            return;
        }
		// defenseBefore is kept so the shield display and the attack loss below both use the
		// defense from before the hit.
		int defenseBefore = enemy.defense;
		// The hit goes through the enemy's defense first. When attack exceeds defense, the surplus
		// comes off remaining life and defense is zeroed; otherwise defense just shrinks by the
		// attack. Example: attack 5 against defense 3 takes 2 life and leaves defense 0, while
		// attack 2 against defense 3 leaves defense 1.
		int damage = _attack - enemy.defense;
		if (damage > 0) {
			enemy.character.ShowLifeDamage (damage);
			enemy.remainingLife -= damage;
			if (enemy.defense > 0 && enemy.character != null) {
				enemy.character.ShowShieldDamage (enemy.defense, defenseBefore);
			}
			enemy.defense = 0;
			enemy.character.tile.CheckDowngrade ();
		} else {
			enemy.defense -= _attack;
			if (enemy.character != null) {
				enemy.character.ShowShieldDamage (_attack, defenseBefore);
			}
		}

        // Attacking costs 1 attack against no defense and 2 against defense 1. For larger defense
        // it costs 2 plus floor(log2(defenseBefore - 1)). Example: defenseBefore 3 gives log2(2) =
        // 1, so attack falls by 3. The attack setter keeps the result at 1 or more.
        int attackChange = -1;
        if (defenseBefore > 0)
        {
            if (defenseBefore == 1)
                attackChange--;
            else
                attackChange -= (Mathf.FloorToInt(Mathf.Log(defenseBefore - 1) / Mathf.Log(2)) + 1);
        }
        attack += attackChange;

        // On tiles with type1 from 7 to 18, an attack worn down to 1 gets LowestAttack[i] added
        // for each i where Main.instance.Grade[i] equals type1.
        if (tile.type1 > 6 && tile.type1 < 19 &&  attack <= 1)
        {
            for (int i = 0; i < Main.instance.LowestAttack.Count; i++)
            {
                if(tile.type1 == Main.instance.Grade[i])
                {
                    attack += Main.instance.LowestAttack[i];
                }
            }
        }
        if (character != null) {
			character.ShowAttackDamage (1);
		}

        #region Tutorial new player
        // For ids below 19, exact remaining-life values combined with the player's silver and item
        // counters decide which end-of-turn tutorial is requested. The else-if chain requests at
        // most one per attack.
        if(ID < 19)
        {
            if (_remainingLife == 6 && UiGame.Instances.player.SilverSum >= 60 && UiGame.Instances.player.PropAddBloodDefenseNum <= 0 && UiGame.Instances.player.PropAddAttackNum <= 0 && UiGame.Instances.player.PropInNightAttackNum <= 0 && UiGame.Instances.player.RumorNumber <= 0 && UiGame.Instances.player.PayTributeNum <= 0)
            {
                TutoManager.instance.RequestShowTutoEndOfTurn(TutoType.Shop, this.character._tile._grid._page.ShopLable, Vector2.zero, null);
            }else if (_remainingLife == 8 && UiGame.Instances.player.PropAddBloodDefenseNum > 0)
            {
                TutoManager.instance.RequestShowTutoEndOfTurn(TutoType.BloodDefense, this.character._tile._grid._page.BloodDefenseLable, Vector2.zero, null);
            }else if (_remainingLife == 4 && UiGame.Instances.player.PropAddBloodDefenseNum <= 0 && UiGame.Instances.player.PropAddAttackNum <= 0 && UiGame.Instances.player.PropInNightAttackNum <= 0 && UiGame.Instances.player.RumorNumber <= 0 && UiGame.Instances.player.PayTributeNum <= 0)
            {
                TutoManager.instance.RequestShowTutoEndOfTurn(TutoType.silkbag, this.character._tile._grid._page.silkbagLable, Vector2.zero, null);
            }
        }
        #endregion

    }
	
	/// <summary>
	/// Temporary skills are searched before permanent ones, so a temporary skill of a kind shadows
	/// the permanent one in SkillRatio and SkillRemainingTurns.
	/// </summary>
	public Skill CheckAndGetSkill (CharacterDataSkills skill)
	{
		int skillIndex = TemporarySkillsListContains (skill);
		if (skillIndex >= 0) {
			return temporarySkills [skillIndex];
		}
		skillIndex = PermanentSkillsListContains (skill);
		if (skillIndex >= 0) {
			return permanentSkills [skillIndex];
		}
		return null;
	}
	
	public void ClearTemporarySkills ()
	{
		temporarySkills.Clear ();
		SetAllDirty ();
	}
	
	/// <summary>
	/// Copies this object by writing it with SerializeSuite to a memory stream and reading it into
	/// a fresh instance built from null. Fields not in the stream, such as character, ID, Grade and
	/// the label state, stay as that constructor leaves them.
	/// </summary>
	public CharacterData Clone ()
	{
		CharacterData cloneData;
		using (MemoryStream ms = new MemoryStream ()) {
			using (BinaryWriter bw = new BinaryWriter (ms)) {
				SerializeSuite (bw);
				ms.Position = 0;
				using (BinaryReader br = new BinaryReader (ms)) {
					CharacterData cd = new CharacterData (null);
					cd.DeserializeSuite (br);
					cloneData = cd;
				}
			}
		}
		return cloneData;
	}
	
	/// <summary>
	/// Takes the full maximum life through LifeDecrease, which shows the damage label and clamps
	/// remaining life at 0.
	/// </summary>
	public void Dead ()
	{
		LifeDecrease (_life);
	}
	
	/// <summary>
	/// Must read in exactly SerializeSuite's order; the leading version int is read so the
	/// following fields line up. Defense goes through its setter, so a negative stored value comes
	/// back as 0. Both skill lists are cleared first, so the read replaces them rather than
	/// merging.
	/// </summary>
	public void DeserializeSuite (BinaryReader br)
	{
		int streamVersion = br.ReadInt32 ();

        _attack = br.ReadInt32 ();

		defense = br.ReadInt32 ();

        _life = br.ReadInt32 ();

        _remainingLife = br.ReadInt32 ();

        turns = br.ReadInt32 ();

        permanentSkills.Clear ();
		
		int permanentSkillsCount = br.ReadInt32 ();
		for (int i=0; i<permanentSkillsCount; ++i) {
			SkillBase sb = new SkillBase ();
			sb.DeserializeSuite (br);
			permanentSkills.Add (sb);
		}

		temporarySkills.Clear ();
		
		int temporarySkillsCount = br.ReadInt32 ();
		for (int i=0; i<temporarySkillsCount; ++i) {
			TemporarySkill ts = new TemporarySkill ();
			ts.DeserializeSuite (br);
			temporarySkills.Add (ts);
		}

		Name = br.ReadString ();

		SetAllDirty ();
	}
	
	/// <summary>
	/// Walks the list backwards so RemoveAt does not shift entries not yet visited. A skill stays
	/// while remainingTurns is 0 or more. Example: a skill added with 2 turns goes 1, 0, then -1,
	/// and is removed on the third call with inc 1.
	/// </summary>
	public void EndOfTurn (int inc = 1)
	{
		// Update temporary skills
		int i = temporarySkills.Count;
		while (i-- > 0) {
			TemporarySkill ts = temporarySkills [i];
			ts.remainingTurns -= inc;
			if (ts.remainingTurns < 0) {
				temporarySkills.RemoveAt (i);
			}
		}
		turns += inc;
	}

	public bool HasSkill (CharacterDataSkills skill)
	{
		return TemporarySkillsListContains (skill) >= 0 || PermanentSkillsListContains (skill) >= 0;
	}

	/// <summary>
	/// On a night-attack tile with type1 below 19 the healing is doubled; either way the result is
	/// capped at _life. Example: at 3 of 10 life, healing 2 at night gives 7.
	/// </summary>
	public void Heal (int count)
	{
        IsNightAttack = character.tile.isNightAttack;
        if (IsNightAttack && character.tile.type1 < 19)
        {
            int healedLife = _remainingLife + count * 2;
            if (healedLife > _life)
            {
                healedLife = _life;
            }
            _remainingLife = healedLife;
            IsNightAttack = false;
        }
        else
        { 
            int tmpLife = _remainingLife + count;
            if (tmpLife > _life)
            {
                tmpLife = _life;
            }
            _remainingLife = tmpLife;
        }

       
	}

	/// <summary>
	/// Raises attack only when val beats the current attack, and returns whether it did. Under the
	/// same night-attack condition as Heal, the stored attack becomes 2 * val. Example: attack 3
	/// and val 4 at night give 8.
	/// </summary>
	public bool ImproveAttackTo (int val)
	{
        IsNightAttack = character.tile.isNightAttack;
        if (IsNightAttack && character.tile.type1 < 19)
        {
            if (val > _attack)
            {
                attack = val * 2;
                return true;
            }
            return false;
        }
        if (val > _attack) {
			attack = val;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same rule as ImproveAttackTo, applied to defense.
	/// </summary>
	public bool ImproveDefenseTo (int val)
	{

        IsNightAttack = character.tile.isNightAttack;
        if (IsNightAttack && character.tile.type1 < 19)
        {
            if (val > _defense)
            {
                defense = val * 2;
                return true;
            }
            return false;
        }
        if (val > _defense) {
			defense = val;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Each JSON skill is kept when its randomRatio is 1 or more, or else when an RXRandom.Float
	/// draw falls below that ratio. Kept skills are cloned and pass through AddPermanentSkill, so a
	/// repeated kind is dropped.
	/// </summary>
	public void InitSkillsFromJson (JsonCharacter json, bool withNames)
	{

        foreach (JsonCharacterSkill skill in json.GetCharacterSkills()) {
			if (skill.randomRatio >= 1f || (RXRandom.Float () < skill.randomRatio)) {
				SkillBase sb = skill.skill.Clone (withNames);
				AddPermanentSkill (sb);
			}
		}
	}
	
	public bool IsBadGuy ()
	{
		return HasSkill (CharacterDataSkills.BadGuy);
	}
	
	public bool IsDead ()
	{
		return _remainingLife <= 0;
	}
	
	public bool IsFirstTurn ()
	{
		return turns <= 0;
	}
	
	/// <summary>
	/// True when both are good guys or both are not, so two characters lacking the GoodGuy skill
	/// count as friends whatever their BadGuy status.
	/// </summary>
	public bool IsFriendWith (CharacterData data)
	{
		return (IsGoodGuy () == data.IsGoodGuy ());
	}
	
	public bool IsFullHealth ()
	{
		return _remainingLife >= _life;
	}
	
	public bool IsGoodGuy ()
	{
		return HasSkill (CharacterDataSkills.GoodGuy);
	}

	protected void LifeDecrease (int count)
	{
		ShowDamageLabel (count);
		int tmpLife = _remainingLife - count;
		if (tmpLife < 0) {
			tmpLife = 0;
		}
		_remainingLife = tmpLife;
	}
	
	/// <summary>
	/// When _life is 0, the float division yields infinity or NaN instead of throwing.
	/// </summary>
	public float LifeRatio ()
	{
		return (float)_remainingLife / (float)_life;
	}
	
	public SkillBase PermanentSkill (CharacterDataSkills skill)
	{
		int skillIndex = PermanentSkillsListContains (skill);
		if (skillIndex >= 0) {
			return permanentSkills [skillIndex];
		}
		return null;
	}
	
	public int PermanentSkillsListContains (CharacterDataSkills s)
	{
		for (int i = 0; i < permanentSkills.Count; i++) {
			SkillBase sb = permanentSkills [i];
			if (sb.skill == s) {
				return i;
			}
		}
		return -1;
	}
	
	public void RemovePermanentSkill (CharacterDataSkills s)
	{
		int index = PermanentSkillsListContains (s);
		if (index >= 0) {
			permanentSkills.RemoveAt (index);
		}
	}
	
	public void RestoreFullLife ()
	{
		_remainingLife = _life;
		ClearTemporarySkills ();
	}
	
	/// <summary>
	/// Field order is: version 0, attack, defense, life, remaining life, turns, the permanent skill
	/// count and entries, the temporary skill count and entries, then the name. A null name is
	/// written as an empty string, so it reads back as "".
	/// </summary>
	public void SerializeSuite (BinaryWriter bw)
	{
		int streamVersion = 0;
		bw.Write (streamVersion);
		bw.Write (_attack);
		bw.Write (defense);
		bw.Write (_life);
		bw.Write (_remainingLife);
		bw.Write (turns);
		
		bw.Write (permanentSkills.Count);
		foreach (SkillBase sb in permanentSkills) {
			sb.SerializeSuite (bw);
		}
		
		bw.Write (temporarySkills.Count);
		foreach (TemporarySkill ts in temporarySkills) {
			ts.SerializeSuite (bw);
		}
		
		bw.Write (Name ?? string.Empty);
	}
	
	protected void SetAllDirty ()
	{
		
	}
	
	public void ShowCriticalLabel ()
	{
		if (character != null) {
			Vector2 offset = Vector2.zero;
			offset.y += Config.tileSize * 0.35f;
			Vector2 pos = character.LocalToGlobal (offset);
			FxGameUtils.TextNote ("Critical!", pos, CRITICAL_COLOR);
		}
	}
	
	/// <summary>
	/// The first hit creates the label at the character's origin showing that hit's amount. Later
	/// hits before the timer fires only add to the count and rewrite the text. Nothing happens when
	/// no Character is attached.
	/// </summary>
	protected void ShowDamageLabel (int count)
	{
		if (character != null) {
			if (_damageLabel != null) {
				_currentDamageLabelCount += count;
				_damageLabel.text = "-" + _currentDamageLabelCount;
			} else {
				_currentDamageLabelCount = count;
				Vector2 pos = character.LocalToGlobal (Vector2.zero);
				_damageLabel = FxGameUtils.TextNote ("-" + _currentDamageLabelCount, pos, DAMAGE_COLOR);
				// Repeated hits within 500 ms add up on one label. The delayed call then clears the
				// label so the next hit starts a new one. It runs on the game thread.
				_damageLabelTimer = Futile.instance.StartDelayedCallback (delegate() {
					_damageLabelTimer = null;
					_damageLabel = null;
					_currentDamageLabelCount = 0;
				}, 0.5f);
			}
		}
	}
	
	public void ShowDodgeLabel ()
	{
		if (character != null) {
			Vector2 offset = Vector2.zero;
			offset.y += Config.tileSize * 0.35f;
			Vector2 pos = character.LocalToGlobal (offset);
			FxGameUtils.TextNote ("Dodged!", pos, DODGE_COLOR);
		}
	}
	
	/// <summary>
	/// Uses the same accumulation as ShowDamageLabel. A new heal label is shifted a quarter tile
	/// along -y when a damage label is already showing, so the two do not overlap.
	/// </summary>
	protected void ShowHealLabel (int count)
	{
		if (character != null) {
			if (_healLabel != null) {
				_currentHealLabelCount += count;
				_healLabel.text = "+" + _currentHealLabelCount;
			} else {
				_currentHealLabelCount = count;
				Vector2 offset = Vector2.zero;
				if (_damageLabel != null) {
					offset.y -= Config.tileSize * 0.25f;
				}
				Vector2 pos = character.LocalToGlobal (offset);
				_healLabel = FxGameUtils.TextNote ("+" + _currentHealLabelCount, pos, HEAL_COLOR);
				_healLabelTimer = Futile.instance.StartDelayedCallback (delegate() {
					_healLabelTimer = null;
					_healLabel = null;
					_currentHealLabelCount = 0;
				}, 0.5f);
			}
		}
	}
	
	public float SkillRatio (CharacterDataSkills skillType)
	{
		Skill skill = CheckAndGetSkill (skillType);
		if (skill != null) {
			return skill.param0;
		}
		return 0f;
	}
	
	/// <summary>
	/// Permanent skills report 1, and absent skills report 0. Temporary ones report (remainingTurns
	/// + 1) / maxTurns, matching SkillRemainingTurns. Example: 1 remaining with a maximum of 4
	/// gives 0.5.
	/// </summary>
	public float SkillRemainingRatio (CharacterDataSkills skillEnum)
	{
		if (PermanentSkillsListContains (skillEnum) >= 0) {
			return 1f;
		}
		int index = TemporarySkillsListContains (skillEnum);
		if (index >= 0) {
			TemporarySkill ts = temporarySkills [index];
			return (float)(ts.remainingTurns + 1) / (float)ts.maxTurns;
		}
		return 0f;
	}
	
	/// <summary>
	/// A temporary skill reports remainingTurns + 1, since EndOfTurn keeps it while the count is
	/// still 0. A permanent skill reports -1 and an absent one 0.
	/// </summary>
	public int SkillRemainingTurns (CharacterDataSkills skillEnum)
	{
		Skill skill = CheckAndGetSkill (skillEnum);
		TemporarySkill ts = skill as TemporarySkill;
		if (ts != null) {
			return ts.remainingTurns + 1;
		}
		if (skill == null) {
			return 0;
		}
		return -1;
	}
	
	public int TemporarySkillsListContains (CharacterDataSkills s)
	{
		for (int i = 0; i < temporarySkills.Count; i++) {
			TemporarySkill ts = temporarySkills [i];
			if (ts.skill == s) {
				return i;
			}
		}
		return -1;
	}
	
	public override string ToString ()
	{
		return "[" + base.ToString () + " defense=" + _defense + " attack=" + _attack + " life=" + _life + " remainingLife=" + _remainingLife + "]";
	}
	
	#region Getters & Setters
	/// <summary>
	/// Clamps attack to at least 1, so any attack loss bottoms out at 1.
	/// </summary>
	public int attack {
		get { return _attack; }
		set {
			if (value < 1) {
				value = 1;
			}
			if (value != _attack) {
				_attack = value;
			}
		}
	}
	
	/// <summary>
	/// Defense is clamped at 0.
	/// </summary>
	public int defense {
		get { return _defense; }
		set {
			if (value < 0) {
				value = 0;
			}
			if (value != _defense) {
				_defense = value;
			}
		}
	}
	
	public int life {
		get { return _life; }
		set {
			if (value != _life) {
				_life = value;
			}
		}
	}
	
	/// <summary>
	/// Clamps at 0 but not at life; Heal and LifeDecrease apply their own bounds.
	/// </summary>
	public int remainingLife {
		get { return _remainingLife; }
		set {
			if (value < 0) {
				value = 0;
			}
			if (value != _remainingLife) {
				_remainingLife = value;
			}
		}
	}
	
	/// <summary>
	/// Reads and writes _nameLabel, which the constructor also sets directly.
	/// </summary>
	public string Name {
		get { return _nameLabel; }
		set {
			if (value != _nameLabel) {
				_nameLabel = value;
			}
		}
	}
	#endregion
}
