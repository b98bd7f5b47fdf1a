/*
 * Draws a character's status overlay: attack and defense icons; attack, defense, life and name
 * labels; and a health bar. Update copies values from the character's CharacterData and requests
 * layout. Layout then pins the labels to the container's corners using their measured text size.
 * UpdateMerge and MergingMove animate a merged tile toward the icon or label it feeds, and the
 * tween's completion handler calls Update again. Off and Reuse hide or show the overlay according
 * to the tile's wallsProtection flag.
 */
using UnityEngine;

public class CharacterStatus : FLayoutContainer
{
	private FSprite _attack;
	private FLabel _attackLabel;
	protected Character _character;
	private FSprite _defense;
	private FLabel _defenseLabel;
	private HealthBar _healthBar;
	private FLabel _lifeLabel;
	public Vector2 attackPos;
	public static float ATTACK_SCALE = 0.6f;
	public Vector2 defensePos;
	public static float DEFENSE_SCALE = 0.6f;
	private static Color IMPROVED_LIFE_FX_COLOR = new Color (0.95f, 0.95f, 1f);
	private static Color IMPROVED_LIFE_FX_COLOR_VARIANCE = new Color (0.2f, 0.2f, 0.2f);
	protected float maxLifeImprovedAngleFx;
	protected int maxLifeUmprovedFxTurn;
	private FLabel _nameLabel;
	public static float XMARGIN = 5f;
	public static float YMARGIN = 3f;

	/// <summary>
	/// Both icons start hidden until Update picks a type for them. The labels are scaled by 96/144,
	/// about 0.67, and share the overlay text alpha.
	/// </summary>
	public CharacterStatus (Character character)
	{
		_character = character;
		
		_attack = new FSprite (AttackTile.ElementName (0));
		AddChild (_attack);
		_attack.isVisible = false;
		
		_defense = new FSprite (DefenseTile.ElementName (0));
		AddChild (_defense);
		_defense.isVisible = false;
		
		_healthBar = new HealthBar (2f, 2f, character.width * 0.5f);
		AddChild (_healthBar);
		
		_attackLabel = new FLabel ("gridfont96", string.Empty, Config.gridTextParams);

		_defenseLabel = new FLabel ("gridfont96", string.Empty, Config.gridTextParams);

		_lifeLabel = new FLabel ("gridfont96", string.Empty, Config.gridTextParams);

		_nameLabel = new FLabel ("Newfonts", string.Empty, Config.gridTextParams);

		float labelScale = 96f / 144f;
		_attackLabel.scale = labelScale;
		_defenseLabel.scale = labelScale;
		_lifeLabel.scale = labelScale;
		_nameLabel.scale = labelScale;

		AddChild (_attackLabel);
		AddChild (_defenseLabel);
		AddChild (_lifeLabel);

		float labelAlpha = GridTile.OVERLAY_TEXT_ALPHA;
		_lifeLabel.alpha = labelAlpha;
		_defenseLabel.alpha = labelAlpha;
		_attackLabel.alpha = labelAlpha;
		_nameLabel.alpha = labelAlpha;

		_width = character.width;
		_height = character.height;

		// A character on a wall-protected tile starts with transparent labels and a hidden health
		// bar.
		if (_character.tile.wallsProtection) {
			Off (true);
		}
	}
	
	public void CleanBeforeExit ()
	{
	}
	
	/// <summary>
	/// Counts down once per call. On every fourth call it emits one star with a direction vector of
	/// length 40 at the current angle, then turns that angle by 0.8 radians. The counter starts at
	/// 0, so the first call emits at once.
	/// </summary>
	protected void HandleMaxLifeImprovedFxUpdate (Vector2 pos)
	{
		maxLifeUmprovedFxTurn--;
		if (maxLifeUmprovedFxTurn <= 0) {
			Vector2 dir = new Vector2 (40 * Mathf.Cos (maxLifeImprovedAngleFx), 40 * Mathf.Sin (maxLifeImprovedAngleFx));
			FxParticles.Stars (pos, 1, 2f, IMPROVED_LIFE_FX_COLOR, IMPROVED_LIFE_FX_COLOR_VARIANCE, dir, 0.75f);
			maxLifeImprovedAngleFx += 0.8f;
			maxLifeUmprovedFxTurn = 4;
		}
	}
	
	/// <summary>
	/// Removes the tweened copy sprite when it arrives and refreshes the overlay.
	/// </summary>
	protected void HandleMergeAnimDone (AbstractGoTween tween)
	{
		FSprite sprite = (tween as GoTween).target as FSprite;
		sprite.RemoveFromContainer ();
		Update ();
	}
	
	/// <summary>
	/// attackPos and defensePos sit 0.37 of the size from the centre, on the -y side. Labels are
	/// centred on their position, so half the scaled text width is added or subtracted to keep each
	/// one inside its edge plus margin. Attack and life go on -x, defense and name on +x; attack
	/// and defense go on -y, life and name on +y.
	/// </summary>
	override public bool Layout ()
	{
		_healthBar.y = _height * 0.5F - 3;
		attackPos.x = -_width * 0.37f;
		attackPos.y = -_height * 0.37f;
		defensePos.x = _width * 0.37f;
		defensePos.y = -_height * 0.37f;

		_attackLabel.x = -_width * 0.5f + _attackLabel.textRect.width * _attackLabel.scaleX * 0.5f + XMARGIN;
		_attackLabel.y = -_height * 0.5f + _attackLabel.textRect.height * _attackLabel.scaleY * 0.2f + YMARGIN;

		_defenseLabel.x = _width * 0.5f - _defenseLabel.textRect.width * _defenseLabel.scaleX * 0.5f - XMARGIN;
		_defenseLabel.y = -_height * 0.5f + _defenseLabel.textRect.height * _defenseLabel.scaleY * 0.2f + YMARGIN;

		_lifeLabel.x = -_width * 0.5f + _lifeLabel.textRect.width * _lifeLabel.scaleX * 0.5f + XMARGIN;
		_lifeLabel.y = _height * 0.5f - _lifeLabel.textRect.height * _lifeLabel.scaleY * 0.4f - YMARGIN;

		_nameLabel.x = _width * 0.5f - _nameLabel.textRect.width * _nameLabel.scaleX * 0.5f - XMARGIN;
		_nameLabel.y = _height * 0.5f - _nameLabel.textRect.height * _nameLabel.scaleY * 0.4f - YMARGIN;

		base.Layout ();
		return false;
	}
	
	public void MaxLifeImprovedFx (float duration)
	{
		NodeFollowAction follow = new NodeFollowAction (_lifeLabel);
		follow.Start (HandleMaxLifeImprovedFxUpdate, duration);
	}

	/// <summary>
	/// Called repeatedly to ease a tile toward its target. Each call closes 25% of the remaining
	/// distance and scale gap and 15% of the alpha gap, so a distance of 100 becomes 75, then
	/// 56.25. Returns true once within 2 units, because sqrMagnitude &lt; 4.
	/// </summary>
	public bool MergingMove (GridTile tile)
	{
		Vector2 aimPos;
		float aimScale = _width * 0.33f;
		float aimAlpha = 0f;

		// Defense and attack tiles aim at their icons with 0.75 alpha; any other tile aims at the
		// life label and fades to 0.
		if (tile is DefenseTile) {
			aimPos = defensePos;
			aimAlpha = 0.75F;
		} else if (tile is AttackTile) {
			aimPos = attackPos;
			aimAlpha = 0.75F;
		} else  {
			aimPos = _lifeLabel.GetPosition ();
		}

		Vector2 globalPos = LocalToGlobal (aimPos);
		Vector2 localPos = tile.container.GlobalToLocal (globalPos);

		tile.x = tile.x + (localPos.x - tile.x) * 0.25f;
		tile.y = tile.y + (localPos.y - tile.y) * 0.25f;
		float scale = tile.nodeWidth * tile.scale + (aimScale - tile.nodeWidth * tile.scale) * 0.25F;
		tile.scale = scale / tile.nodeWidth;
		tile.alpha += (aimAlpha - tile.alpha) * 0.15F;
		return (tile.GetPosition () - localPos).sqrMagnitude <4 ;
	}
#region chi show life back
	/// <summary>
	/// Hiding sets the labels' alpha to 0 and hides the bar. Showing sets alpha to 1 rather than
	/// the overlay alpha the constructor uses.
	/// </summary>
	public void Off (bool hidden)
	{
		float alpha = hidden ? 0f : 1f;
		_lifeLabel.alpha = alpha;
		_defenseLabel.alpha = alpha;
		_attackLabel.alpha = alpha;
		_nameLabel.alpha = alpha;
		_healthBar.isVisible = !hidden;
	}
    #endregion

    /// <summary>
    /// Rebinds this overlay to another character and reapplies that character's wall-protection
    /// visibility.
    /// </summary>
    public void Reuse (Character character)
	{
		_character = character;
		if (_character.tile.wallsProtection) {
			Off (true);
		} else {
			Off (false);
		}
	}
	
	public void ShowAttackDamage (int count)
	{
		FlashUtil.FlashOverFollow (_attack, Color.white, Main.instance.currentPage.additiveShaderContainer, 0f, 0.5f);
	}
	
	public void ShowShieldDamage (int count)
	{
		FlashUtil.FlashOverFollow (_defense, Color.white, Main.instance.currentPage.additiveShaderContainer, 0f, 0.5f);
	}

	/// <summary>
	/// An attack of 1 means no attack icon. Otherwise, and always for defense,
	/// ProgressTile.TypeFromMergeValue picks the icon, and a negative result hides it and resets
	/// the character's hole. The chosen "_eq" element name is passed to the character. The labels
	/// are then rewritten and layout is requested, because Layout depends on text width.
	/// </summary>
	public void Update ()
	{
		int typeIndex;
		if (_character.characterData.attack == 1) {
			_attack.isVisible = false;
			_character.ResetHoleAttack ();
		} else {
			typeIndex = ProgressTile.TypeFromMergeValue (_character.characterData.attack);
			if (typeIndex < 0) {
				_attack.isVisible = false;
				_character.ResetHoleAttack ();
			} else {
				_attack.isVisible = true;
				_attack.SetElementByName (AttackTile.ElementName (typeIndex) + "_eq");
				_character.SetHoleAttack (_attack.element.name);
			}
		}
		
		typeIndex = ProgressTile.TypeFromMergeValue (_character.characterData.defense);
		if (typeIndex < 0) {
			_defense.isVisible = false;
			_character.ResetHoleDefense ();
		} else {
			_defense.isVisible = true;
			_defense.SetElementByName (DefenseTile.ElementName (typeIndex) + "_eq");
			_character.SetHoleDefense (_defense.element.name);
		}
		
		_attackLabel.text = string.Empty + _character.characterData.attack;
		_defenseLabel.text = string.Empty + _character.characterData.defense;
		_lifeLabel.text = string.Empty + _character.characterData.remainingLife;
		_nameLabel.text = string.Empty + _character.characterData.Name;
		_healthBar.percentage = _character.characterData.LifeRatio ();
		SetNeedLayout (true);
	}
	
    //Merging
	public void UpdateMerge (GridTile tile)
	{
		// It is converted into this container's space below.
		Vector2 globalPos = tile.LocalToGlobal (Vector2.zero);
		// The copy uses the tile's own element and starts where the tile is drawn, so the tween
		// moves the copy and leaves the tile in place.
		FSprite copy = new FSprite ((tile.node as FSprite).element);
		copy.SetPosition (GlobalToLocal (globalPos));
		AddChild (copy);
		
		Vector2 aimPos;
		float aimScale = _width * 0.33f;
		float aimAlpha = 0F;
		
		if (tile is DefenseTile) {
			aimPos = defensePos;
			aimAlpha = 0.75F;
		} else if (tile is AttackTile) {
			aimPos = attackPos;
			aimAlpha = 0.75F;
		} else {
			aimPos = _lifeLabel.GetPosition ();
		}
		// The 0.1 s tween shrinks the copy to a third of the container width by dividing by its
		// texture width. It fades the copy to 0.75 for icons, or to 0 for the life label.
		GoTweenConfig config = new GoTweenConfig ();
		config.floatProp ("x", aimPos.x);
		config.floatProp ("y", aimPos.y);
		config.floatProp ("scale", aimScale / copy.textureRect.width);
		config.floatProp ("alpha", aimAlpha);
		config.onComplete (HandleMergeAnimDone);
		Go.to (copy, 0.1F, config);
	}
	
	#region Getters & Setters
	public FLabel attackLabel {
		get { return _attackLabel; }
	}
	
	public FLabel defenseLabel {
		get { return _defenseLabel; }
	}
	
	public FLabel lifeLabel {
		get { return _lifeLabel; }
	}
	
	public FLabel nameLabel {
		get { return _nameLabel; }
	}
	#endregion
}
