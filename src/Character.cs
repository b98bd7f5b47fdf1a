/*
 * Draws one pooled board character as a sprite whose picture follows its state, with a
 * CharacterStatus child on top. UpdateElements looks up health, sleep and fight pictures in the
 * atlas from the element name and the data ID. UpdateStatus then chooses among them from the fight
 * timer, the sleep flag and the life ratio. GetNewCharacter takes an instance from the shared pool
 * and Reuse resets it, while Bye marks it so that leaving the stage sends it back to the pool.
 * Damage calls add a flash, a running damage label and sounds, and a holes shader takes attack and
 * defense mask pictures.
 */
using System.Collections.Generic;
using UnityEngine;

public class Character : FLayoutContainer, IBye
{
    /// <summary>
    /// Tint of the floating number made by ShowDamageLabel; the new modifier hides an inherited
    /// member of the same name.
    /// </summary>
    public new static Color DAMAGE_COLOR = new Color(1f, 0.3f, 0.2f);
    /// <summary>
    /// Shared by every Character; GetNewCharacter draws from it and Release stores instances back
    /// in it.
    /// </summary>
    public static ObjectPool<Character> pool = new ObjectPool<Character>(30);

    private FShader _additiveShader;
    /// <summary>
    /// UpdateElements reads this through characterData and rewrites its ID to the base of its
    /// range.
    /// </summary>
    protected CharacterData _characterData;
    /// <summary>
    /// Running total shown by _damageLabel while it lives; the label's timer resets it to 0.
    /// </summary>
    protected int _currentDamageLabelCount;
    protected FLabel _damageLabel;
    protected FDelayedCallback _damageLabelTimer;
    public string _elementName;
    protected FAtlasElement _fightElement;
    /// <summary>
    /// Non-null while the fight picture is showing; UpdateStatus gives it top priority and
    /// HandleFightStateOver clears it.
    /// </summary>
    protected FDelayedCallback _fightingStateCallback;
    private FGlowShader _glowShader;
    /// <summary>
    /// Ordered from full life at index 0 to lowest life; it must hold at least one picture, since
    /// the constructor, Reuse and UpdateStatus read index 0.
    /// </summary>
    protected List<FAtlasElement> _healthElements = new List<FAtlasElement>();
    protected FAtlasHolesShader _shader;
    protected bool _sleep;
    /// <summary>
    /// Used in place of _healthElements while _sleep is set and this list is not empty.
    /// </summary>
    protected List<FAtlasElement> _sleepHealthElements = new List<FAtlasElement>();
    protected FSprite _sprite;
    protected CharacterStatus _status;
    public string[] attackSounds = new string[] { "attack0", "attack1", "attack2", "attack3" };
    public string[] deathSounds = new string[] { "death0", "death1" };
    /// <summary>
    /// Null when the tile passed in is not a CharacterTile, because of the as cast.
    /// </summary>
    public CharacterTile _tile;
    /// <summary>
    /// Set by Bye and cleared by Reuse; HandleRemovedFromStage returns the character to the pool
    /// only while it is set.
    /// </summary>
    public bool willBeAbandonned;

    public CharacterData characterData { get { return _characterData; } }
    public FSprite sprite { get { return _sprite; } }
    public CharacterStatus status { get { return _status; } }
    public CharacterTile tile { get { return _tile; } }

    /// <summary>
    /// Used by GetNewCharacter when the pool gives nothing. _characterData is set before
    /// UpdateElements reads it, the sprite starts on the first health picture, and the status
    /// exists before UpdateStatus calls its Update.
    /// </summary>
    public Character(CharacterData data, string elementName, GridTile tile)
    {
        _characterData = data;
        _elementName = elementName;
        UpdateElements();

        _tile = tile as CharacterTile;

        _sprite = new FSprite(_healthElements[0]);
        _shader = new FAtlasHolesShader();
        _sprite.shader = _shader;
        AddChild(_sprite);
        // Layout size comes from the first health picture's texture rectangle.
        _width = _sprite.textureRect.width;
        _height = _sprite.textureRect.height;

        _status = new CharacterStatus(this);
        AddChild(_status);
        UpdateStatus();
    }

    /// <summary>
    /// Creates the additive shader once, then swaps it onto the sprite and hides the status; off
    /// restores the holes shader and shows the status. Glow does the same, so turning either off
    /// restores the holes shader whichever was on.
    /// </summary>
    public void Additive(bool on)
    {
        if (_additiveShader == null)
        {
            _additiveShader = FShader.AdditiveColor;
        }

        if (on)
        {
            _status.isVisible = false;
            _sprite.shader = _additiveShader;
        }
        else
        {
            _status.isVisible = true;
            _sprite.shader = _shader;
        }
    }

    /// <summary>
    /// Only marks the character; the return to the pool happens in HandleRemovedFromStage.
    /// </summary>
    public void Bye()
    {
        willBeAbandonned = true;
    }

    /// <summary>
    /// Rebuilds the picture lists only when the name differs, so Reuse with new data but the same
    /// name keeps the lists built for the earlier data.
    /// </summary>
    public void ChangeElementName(string elementName)
    {
        if (!elementName.Equals(_elementName))
        {
            _elementName = elementName;
            UpdateElements();
        }
    }

    /// <summary>
    /// Stops a pending fight timer without calling HandleFightStateOver, so the sprite keeps its
    /// picture until the next UpdateStatus.
    /// </summary>
    public void CleanBeforeExit()
    {
        ResetFightState();
        _status.CleanBeforeExit();
    }

    /// <summary>
    /// When pool.New() gives null, a new character is built; otherwise the stored one is reset
    /// through Reuse with the same arguments.
    /// </summary>
    public static Character GetNewCharacter(CharacterData data, string elementName, GridTile tile)
    {
        Character character = pool.New();
        if (character == null)
        {
            return new Character(data, elementName, tile);
        }
        character.Reuse(data, elementName, tile);
        return character;
    }

    /// <summary>
    /// Same as Additive, but with a glow shader built once with fixed settings.
    /// </summary>
    public void Glow(bool on)
    {
        if (_glowShader == null)
        {
            _glowShader = new FGlowShader(0.01f, new Color(1f, 0.7f, 0.5f, 0f));
        }

        if (on)
        {
            _status.isVisible = false;
            _sprite.shader = _glowShader;
        }
        else
        {
            _status.isVisible = true;
            _sprite.shader = _shader;
        }
    }

    /// <summary>
    /// Runs when the timer set by SetFightElement fires; clearing the callback first lets
    /// UpdateStatus fall back to a sleep or health picture.
    /// </summary>
    protected void HandleFightStateOver()
    {
        _fightingStateCallback = null;
        UpdateStatus();
    }

    /// <summary>
    /// A character marked by Bye has its fight timer stopped and is stored in the pool as it leaves
    /// the stage; unmarked ones are only removed.
    /// </summary>
    public override void HandleRemovedFromStage()
    {
        if (willBeAbandonned)
        {
            ResetFightState();
            Release();
        }

        base.HandleRemovedFromStage();
    }

    /// <summary>
    /// Always reports false, whatever the base layout returns.
    /// </summary>
    public override bool Layout()
    {
        base.Layout();
        return false;
    }

    /// <summary>
    /// Merging is handled by the status child; this and UpdateStatusMerge only forward to it.
    /// </summary>
    public bool MergingMove(GridTile tile)
    {
        return _status.MergingMove(tile);
    }

    /// <summary>
    /// Swaps the data without rebuilding pictures or refreshing the sprite; the new life ratio
    /// shows at the next UpdateStatus.
    /// </summary>
    public void OverwriteCharacterData(CharacterData data)
    {
        _characterData = data;
    }

    public void Release()
    {
        if (pool != null)
        {
            pool.StoreAvailable(this);
        }
    }

    /// <summary>
    /// Stopping the delayed call keeps HandleFightStateOver from running later on a character that
    /// has left the stage or been reused.
    /// </summary>
    protected void ResetFightState()
    {
        if (_fightingStateCallback != null)
        {
            Futile.instance.StopDelayedCall(_fightingStateCallback);
            _fightingStateCallback = null;
        }
    }

    public void ResetHoleAttack()
    {
        _shader.ResetHole0();
    }

    public void ResetHoleDefense()
    {
        _shader.ResetHole1();
    }

    /// <summary>
    /// Tweens on the sprite and on this node are killed so earlier animations stop moving a pooled
    /// instance. SetSleep(false) runs before the data is swapped, so a sleeping character's refresh
    /// there still reads the old data. The status is reset and made opaque before the final
    /// UpdateStatus picks the picture for the new data.
    /// </summary>
    public void Reuse(CharacterData data, string elementName, GridTile tile)
    {
        willBeAbandonned = false;
        Go.killAllTweensWithTarget(_sprite);
        Go.killAllTweensWithTarget(this);

        SetSleep(false);
        _characterData = data;
        ChangeElementName(elementName);
        _tile = tile as CharacterTile;

        _sprite.element = _healthElements[0];
        _sprite.rotation = 0f;
        _width = _sprite.textureRect.width;
        _height = _sprite.textureRect.height;

        _status.Reuse(this);
        _status.alpha = 1f;
        UpdateStatus();
    }

    /// <summary>
    /// Starts the fight picture only when one exists and the first health picture applies. With 4
    /// health pictures, a life ratio of 0.8 gives floor(0.2 × 4) = 0, so the timer starts; 0.7
    /// gives floor(1.2) = 1, so nothing happens. With a single health picture the timer always
    /// starts. After duration seconds HandleFightStateOver restores the normal picture.
    /// </summary>
    public void SetFightElement(float duration = 0.5f)
    {
        if (_fightElement != null)
        {
            bool fadeOut = true;
            if (_healthElements.Count > 1)
            {
                float lifeRatio = _characterData.LifeRatio();
                int deathIndex = Mathf.FloorToInt((1f - lifeRatio) * _healthElements.Count);
                if (deathIndex >= _healthElements.Count - 1)
                {
                    deathIndex = _healthElements.Count - 1;
                }
                if (deathIndex > 0)
                {
                    fadeOut = false;
                }
            }

            if (fadeOut)
            {
                _fightingStateCallback = Futile.instance.StartDelayedCallback(HandleFightStateOver, duration);
                UpdateStatus();
            }
        }
    }

    /// <summary>
    /// Hole 0 of the holes shader gets the mask picture named elementName + "msk" and the sprite's
    /// current picture; UpdateToDig later passes a changed picture to it.
    /// </summary>
    public void SetHoleAttack(string elementName)
    {
        _shader.SetHole0(Futile.atlasManager.GetElementWithName(elementName + "msk"), _sprite.element);
    }

    /// <summary>
    /// Same as SetHoleAttack, but fills hole 1, which ResetHoleDefense clears.
    /// </summary>
    public void SetHoleDefense(string elementName)
    {
        _shader.SetHole1(Futile.atlasManager.GetElementWithName(elementName + "msk"), _sprite.element);
    }

    /// <summary>
    /// Only a real change triggers UpdateStatus, so repeated calls with the same value do nothing.
    /// </summary>
    public void SetSleep(bool b)
    {
        if (b != _sleep)
        {
            _sleep = b;
            UpdateStatus();
        }
    }

    public void ShowAttackDamage(int count)
    {
        _status.ShowAttackDamage(count);
    }

    /// <summary>
    /// Hits within 0.5 seconds of the label's creation add into one label: a hit of 3 shows "-3",
    /// and a hit of 2 soon after changes it to "-5". Later hits do not restart the timer, so the
    /// window counts from the first hit. The label is placed at this node's origin in global
    /// coordinates.
    /// </summary>
    protected void ShowDamageLabel(int count)
    {
        if (_damageLabel != null)
        {
            _currentDamageLabelCount += count;
            _damageLabel.text = "-" + _currentDamageLabelCount;
        }
        else
        {
            _currentDamageLabelCount = count;
            Vector2 globalPos = LocalToGlobal(Vector2.zero);
            _damageLabel = FxGameUtils.TextNote("-" + _currentDamageLabelCount, globalPos, DAMAGE_COLOR);

            // A one-shot delayed call on the game thread. When it fires it forgets the label and
            // the count, so the next hit creates a new label.
            _damageLabelTimer = Futile.instance.StartDelayedCallback(() =>
            {
                _damageLabelTimer = null;
                _damageLabel = null;
                _currentDamageLabelCount = 0;
            }, 0.5f);
        }
    }

    /// <summary>
    /// Flashes the sprite red in the current page's additive shader container and adds count to the
    /// damage label, even when count is 0. It reads tile, so _tile must be set when count is
    /// positive.
    /// </summary>
    public void ShowLifeDamage(int count)
    {
        FlashUtil.FlashOverFollow(_sprite, Color.red, Main.instance.currentPage.additiveShaderContainer, 0f, 0.5f);
        ShowDamageLabel(count);


        //敌人死掉的音效
        if (count > 0)
        {
            // The death sound plays only for tiles whose type1 is 19 or more. The index must stay
            // within deathSounds' two entries.
            if (tile.type1 >= 19)
            {

                FSoundManager.PlaySound(deathSounds[RXRandom.Range(0, 2)]);
            }




        }


    }

    public void ShowShieldDamage(int count, int enemyDefenseBefore)
    {
        _status.ShowShieldDamage(count);

        //玩家攻击音效
        if (count > 0)
        {


            // The index must stay within attackSounds' four entries.
            FSoundManager.PlaySound(attackSounds[RXRandom.Range(0, 4)]);
        }
    }

    /// <summary>
    /// Fills three picture sets in turn: a numbered health series, a numbered sleep series with a
    /// single sleep picture as fallback, and one fight picture. Each name joins _elementName, a
    /// kind word, an index for series, and the base of the ID's range. Many branches overwrite
    /// characterData.ID with that base, so 26 becomes 24 on the data object itself, and later
    /// blocks and calls see the base value.
    /// </summary>
    protected void UpdateElements()
    {
        _healthElements.Clear();

        FAtlasElement element;
        int pictureIndex = 0;
        _healthElements.Clear();

        // Looks up pictures 0, 1, 2 and so on until one is missing, so only a series numbered from
        // 0 without gaps is read in full.
        while (true)
        {
            string elementName = string.Empty;
            // IDs 1 to 18 build their name without rangeBase.
            int rangeBase = characterData.ID;

            if (characterData.ID >= 1 && characterData.ID <= 18)
            {
                // The string is joined left to right, so pictureIndex and 1 are appended as text.
                // pictureIndex 0 gives "_health01" and pictureIndex 1 gives "_health11".
                elementName = _elementName + "_health" + pictureIndex + 1;
            }
            else if (characterData.ID >= 24 && characterData.ID <= 28)
            {
                rangeBase = 24;
                characterData.ID = 24;

                // With the range base appended, pictureIndex 0 for ID 24 gives "_health024".
                elementName = (_elementName + "_health" + pictureIndex + rangeBase);
            }
            else if (characterData.ID >= 29 && characterData.ID <= 33)
            {
                rangeBase = 29;
                characterData.ID = 29;
                elementName = (_elementName + "_health" + pictureIndex + rangeBase);
            }
            else if (characterData.ID >= 34 && characterData.ID <= 38)
            {
                rangeBase = 34;
                characterData.ID = 34;
                elementName = (_elementName + "_health" + pictureIndex + rangeBase);
            }
            else if (characterData.ID >= 44 && characterData.ID <= 48)
            {
                rangeBase = 44;
                characterData.ID = 44;
                elementName = (_elementName + "_health" + pictureIndex + rangeBase);
            }

            else if (characterData.ID >= 69 && characterData.ID <= 73)
            {
                rangeBase = 69;
                characterData.ID = rangeBase;
                elementName = (_elementName + "_health" + pictureIndex + rangeBase);
            }
            else if (characterData.ID >= 74 && characterData.ID <= 78)
            {
                rangeBase = 74;
                characterData.ID = rangeBase;
                elementName = (_elementName + "_health" + pictureIndex + rangeBase);
            }
            else if (characterData.ID >= 84 && characterData.ID <= 88)
            {
                rangeBase = 84;
                characterData.ID = rangeBase;
                elementName = (_elementName + "_health" + pictureIndex + rangeBase);
                Debug.Log("==============" + elementName);
            }
            else if (characterData.ID >= 89 && characterData.ID <= 93)
            {
                rangeBase = 89;
                characterData.ID = 89;
                elementName = (_elementName + "_health" + pictureIndex + rangeBase);
            }
            // A lookup that throws FutileException counts as missing and ends the series, like a
            // null result.
            try { element = Futile.atlasManager.GetElementWithName(elementName); } catch (FutileException) { element = null; }
            if (element == null) break;
            _healthElements.Add(element);
            pictureIndex++;
        }

        // With no numbered series, the bare element name becomes the single health picture; if
        // that fails too, the list stays empty and the index 0 reads elsewhere have nothing to
        // take.
        if (_healthElements.Count == 0)
        {
            try
            {
                element = Futile.atlasManager.GetElementWithName(_elementName);
                Debug.Log("******************///////////////" + element);
            }
            catch (FutileException)
            {
                Debug.Log("******************///////////////" + element);
                element = null;
            }
            if (element != null)
            {
                _healthElements.Add(element);
            }
        }

        pictureIndex = 0;
        _sleepHealthElements.Clear();

        // Sleep pictures use "_sleep_health" plus index plus range base. IDs 1 to 18 use base 1,
        // so pictureIndex 0 gives "_sleep_health01".
        while (true)
        {
            string elementName = string.Empty;
            int rangeBase = characterData.ID;

            // Unlike the health loop, IDs 19 to 23 have a branch here, and IDs 34 to 38 keep their
            // ID in this loop, though the health loop has already rewritten them to 34.
            if (characterData.ID > 0 && characterData.ID < 19)
            {
                rangeBase = 1;
                elementName = (_elementName + "_sleep_health" + pictureIndex + rangeBase);
            }
            else if (characterData.ID >= 19 && characterData.ID <= 23)
            {
                rangeBase = 19;
                characterData.ID = 19;
                elementName = (_elementName + "_sleep_health" + pictureIndex + rangeBase);
            }
            else if (characterData.ID >= 24 && characterData.ID <= 28)
            {
                rangeBase = 24;
                characterData.ID = 24;
                elementName = (_elementName + "_sleep_health" + pictureIndex + rangeBase);
            }
            else if (characterData.ID >= 29 && characterData.ID <= 33)
            {
                rangeBase = 29;
                characterData.ID = 29;
                elementName = (_elementName + "_sleep_health" + pictureIndex + rangeBase);
            }
            else if (characterData.ID >= 34 && characterData.ID <= 38)
            {
                rangeBase = 34;
                elementName = (_elementName + "_sleep_health" + pictureIndex + rangeBase);
            }
            else if (characterData.ID >= 44 && characterData.ID <= 48)
            {
                rangeBase = 44;
                characterData.ID = 44;
                elementName = (_elementName + "_sleep_health" + pictureIndex + rangeBase);
            }
            else if (characterData.ID >= 69 && characterData.ID <= 73)
            {
                rangeBase = 69;
                characterData.ID = rangeBase;
                elementName = (_elementName + "_sleep_health" + pictureIndex + rangeBase);
            }
            else if (characterData.ID >= 74 && characterData.ID <= 78)
            {
                rangeBase = 74;
                characterData.ID = rangeBase;
                elementName = (_elementName + "_sleep_health" + pictureIndex + rangeBase);
            }
            else if (characterData.ID >= 84 && characterData.ID <= 88)
            {
                rangeBase = 84;
                characterData.ID = 84;
                elementName = (_elementName + "_sleep_health" + pictureIndex + rangeBase);
            }
            else if (characterData.ID >= 89 && characterData.ID <= 93)
            {
                rangeBase = 89;
                characterData.ID = 89;
                elementName = (_elementName + "_sleep_health" + pictureIndex + rangeBase);
            }
            try { element = Futile.atlasManager.GetElementWithName(elementName); } catch (FutileException) { element = null; }
            if (element == null) break;
            _sleepHealthElements.Add(element);
            pictureIndex++;
        }

        // Falls back to one picture named "_sleep" plus the range base, so ID 21 gives
        // _elementName + "_sleep19". This block also covers IDs 39 to 43 and 79 to 83, which the
        // numbered loops do not. If no branch matches, element keeps the null that ended the loop
        // and nothing is added.
        if (_sleepHealthElements.Count == 0)
        {
            try
            {
                int rangeBase = 0;
                if (characterData.ID > 0 && characterData.ID < 19)
                {
                    rangeBase = 1;
                    element = Futile.atlasManager.GetElementWithName(_elementName + "_sleep" + 1);
                }
                else if (characterData.ID >= 19 && characterData.ID <= 23)
                {
                    rangeBase = 19;
                    characterData.ID = 19;
                    element = Futile.atlasManager.GetElementWithName(_elementName + "_sleep" + rangeBase);
                }
                else if (characterData.ID >= 24 && characterData.ID <= 28)
                {
                    rangeBase = 24;
                    characterData.ID = 24;
                    element = Futile.atlasManager.GetElementWithName(_elementName + "_sleep" + rangeBase);
                }
                else if (characterData.ID >= 29 && characterData.ID <= 33)
                {
                    rangeBase = 29;
                    characterData.ID = 29;
                    element = Futile.atlasManager.GetElementWithName(_elementName + "_sleep" + rangeBase);
                }
                else if (characterData.ID >= 34 && characterData.ID <= 38)
                {
                    rangeBase = 34;
                    characterData.ID = 34;
                    element = Futile.atlasManager.GetElementWithName(_elementName + "_sleep" + rangeBase);
                }
                else if (characterData.ID >= 39 && characterData.ID <= 43)
                {
                    rangeBase = 39;
                    characterData.ID = 39;
                    element = Futile.atlasManager.GetElementWithName(_elementName + "_sleep" + rangeBase);
                }
                else if (characterData.ID >= 44 && characterData.ID <= 48)
                {
                    rangeBase = 44;
                    characterData.ID = 44;
                    element = Futile.atlasManager.GetElementWithName(_elementName + "_sleep" + rangeBase);
                }

                else if (characterData.ID >= 69 && characterData.ID <= 73)
                {
                    rangeBase = 69;
                    characterData.ID = 69;
                    element = Futile.atlasManager.GetElementWithName(_elementName + "_sleep" + rangeBase);
                }
                else if (characterData.ID >= 74 && characterData.ID <= 78)
                {
                    rangeBase = 74;
                    characterData.ID = 74;
                    element = Futile.atlasManager.GetElementWithName(_elementName + "_sleep" + rangeBase);
                }
                else if (characterData.ID >= 79 && characterData.ID <= 83)
                {
                    rangeBase = 79;
                    characterData.ID = 79;
                    element = Futile.atlasManager.GetElementWithName(_elementName + "_sleep" + rangeBase);
                }
                else if (characterData.ID >= 84 && characterData.ID <= 88)
                {
                    rangeBase = 84;
                    characterData.ID = 84;
                    element = Futile.atlasManager.GetElementWithName(_elementName + "_sleep" + rangeBase);
                }
                else if (characterData.ID >= 89 && characterData.ID <= 93)
                {
                    rangeBase = 89;
                    characterData.ID = 89;
                    element = Futile.atlasManager.GetElementWithName(_elementName + "_sleep" + rangeBase);
                }
            }
            catch (FutileException)
            {
                element = null;
            }
            if (element != null)
            {
                _sleepHealthElements.Add(element);
            }
        }

        // Cleared first so an ID outside every range, or a failed lookup, leaves no fight picture,
        // and SetFightElement then does nothing.
        _fightElement = null;
        try
        {
            int rangeBase = 0;

            if (characterData.ID > 0 && characterData.ID < 19)
            {
                rangeBase = 1;
                _fightElement = Futile.atlasManager.GetElementWithName(_elementName + "_fight" + 1);
            }
            else if (characterData.ID >= 19 && characterData.ID <= 23)
            {
                rangeBase = 19;
                characterData.ID = 19;
                _fightElement = Futile.atlasManager.GetElementWithName(_elementName + "_fight" + rangeBase);
            }
            else if (characterData.ID >= 24 && characterData.ID <= 28)
            {
                rangeBase = 24;
                characterData.ID = 24;
                _fightElement = Futile.atlasManager.GetElementWithName(_elementName + "_fight" + rangeBase);
            }
            else if (characterData.ID >= 29 && characterData.ID <= 33)
            {
                rangeBase = 29;
                characterData.ID = 29;
                _fightElement = Futile.atlasManager.GetElementWithName(_elementName + "_fight" + rangeBase);
            }
            else if (characterData.ID >= 34 && characterData.ID <= 38)
            {
                rangeBase = 34;
                characterData.ID = rangeBase;
                _fightElement = Futile.atlasManager.GetElementWithName(_elementName + "_fight" + rangeBase);
            }
            else if (characterData.ID >= 39 && characterData.ID <= 43)
            {
                rangeBase = 39;
                characterData.ID = 39;
                _fightElement = Futile.atlasManager.GetElementWithName(_elementName + "_fight" + rangeBase);
            }
            else if (characterData.ID >= 44 && characterData.ID <= 48)
            {
                rangeBase = 44;
                characterData.ID = rangeBase;
                _fightElement = Futile.atlasManager.GetElementWithName(_elementName + "_fight" + rangeBase);
            }

            else if (characterData.ID >= 69 && characterData.ID <= 73)
            {
                rangeBase = 69;
                characterData.ID = 69;
                _fightElement = Futile.atlasManager.GetElementWithName(_elementName + "_fight" + rangeBase);
            }
            else if (characterData.ID >= 74 && characterData.ID <= 78)
            {
                rangeBase = 74;
                characterData.ID = rangeBase;
                _fightElement = Futile.atlasManager.GetElementWithName(_elementName + "_fight" + rangeBase);
            }
            else if (characterData.ID >= 79 && characterData.ID <= 83)
            {
                rangeBase = 79;
                characterData.ID = 79;
                _fightElement = Futile.atlasManager.GetElementWithName(_elementName + "_fight" + rangeBase);
            }
            else if (characterData.ID >= 84 && characterData.ID <= 88)
            {
                rangeBase = 84;
                characterData.ID = 84;
                _fightElement = Futile.atlasManager.GetElementWithName(_elementName + "_fight" + rangeBase);
            }
            else if (characterData.ID >= 89 && characterData.ID <= 93)
            {
                rangeBase = 89;
                characterData.ID = 89;
                _fightElement = Futile.atlasManager.GetElementWithName(_elementName + "_fight" + rangeBase);
            }
        }
        catch (FutileException)
        {
            _fightElement = null;
        }
    }

    /// <summary>
    /// Picks by priority: the fight picture while its timer runs, then a sleep picture if asleep
    /// and any exist, then a health picture by life ratio. The index is floor((1 - ratio) × count),
    /// capped at count - 1. With 3 pictures, ratio 1 gives 0, ratio 0.5 gives floor(1.5) = 1, and
    /// ratio 0 gives 3, capped to 2.
    /// </summary>
    public void UpdateStatus()
    {
        FAtlasElement element = null;
        if (_fightingStateCallback != null)
        {
            element = _fightElement;
        }
        else if (_sleep && _sleepHealthElements.Count > 0)
        {
            if (_sleepHealthElements.Count > 1)
            {
                float lifeRatio = _characterData.LifeRatio();
                int deathIndex = Mathf.FloorToInt((1f - lifeRatio) * _sleepHealthElements.Count);
                if (deathIndex >= _sleepHealthElements.Count - 1)
                {
                    deathIndex = _sleepHealthElements.Count - 1;
                }
                element = _sleepHealthElements[deathIndex];
            }
            else
            {
                element = _sleepHealthElements[0];
            }
        }
        else if (_healthElements.Count > 1)
        {
            float lifeRatio = _characterData.LifeRatio();
            int deathIndex = Mathf.FloorToInt((1f - lifeRatio) * _healthElements.Count);
            if (deathIndex >= _healthElements.Count - 1)
            {
                deathIndex = _healthElements.Count - 1;
            }
            element = _healthElements[deathIndex];
        }
        else
        {
            element = _healthElements[0];
        }

        // Masks are refreshed only when the picture changes, since UpdateToDig hands the new
        // picture to both hole slots.
        if (_sprite.element != element)
        {
            _sprite.element = element;
            UpdateToDig();
        }

        _status.Update();
    }

    public void UpdateStatusMerge(GridTile tile)
    {
        _status.UpdateMerge(tile);
    }

    public void UpdateToDig()
    {
        _shader.UpdateToDig0(_sprite.element);
        _shader.UpdateToDig1(_sprite.element);
    }

    /// <summary>
    /// Clears the defense and attack masks set by SetHoleDefense and SetHoleAttack.
    /// </summary>
    public void WillDie()
    {
        ResetHoleDefense();
        ResetHoleAttack();
    }
}
