// Tests of the play path through the game's own classes: tutorials, popups, the losange popup, a
// character's status, the effects and helpers that the turns rest on.
namespace Game.Tests;

using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class PlayPathTests : IDisposable
{
    private string _resourcesRoot;
    private readonly string _dataDir = Path.Combine(Path.GetTempPath(), "playpath-data-" + Guid.NewGuid().ToString("N"));

    public PlayPathTests()
    {
        EngineLoop.Reset();
        Application.persistentDataPath = _dataDir;
        // The progress and the tutorials' state are singletons: read again from the new, empty
        // data folder.
        GenericProgressData.Instance.Load();
        GenericProgressData.Instance.ResetCurrentGameSession();
        TutoManager.instance.Load();
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        if (_resourcesRoot != null)
        {
            Resources.rootPath = null;
            Directory.Delete(_resourcesRoot, true);
        }
        if (Directory.Exists(_dataDir))
        {
            Directory.Delete(_dataDir, true);
        }
    }

    // The scene's part until the start class (issue 7) does it: the UI with a new player (not woken,
    // its panels are not there), the ad manager, and the object with Futile and Main. Main then
    // starts and fades to the game page, whose grid brings the first hero in.
    private static PageGame StartGame()
    {
        Screen.SetResolution(960, 640, false);
        GameObject ui = new GameObject("UI");
        ui.SetActive(false);
        UiGame.Instance = ui.AddComponent<UiGame>();
        UiGame.Instance.player = new Player();
        UiGame.Instance.isUpgradeState = false;
        new GameObject("TapDaq").AddComponent<TapDaqManager>();
        new GameObject("Main", typeof(Futile), typeof(Main));
        EngineLoop.Step();
        Main.instance.hasObtainSessionData = true;
        EngineLoop.Run(3f);
        return (PageGame)Main.instance.currentPage;
    }

    private static T Find<T>(FContainer container, Func<T, bool> match = null) where T : FNode
    {
        for (int i = 0; i < container.GetChildCount(); i++)
        {
            FNode child = container.GetChildAt(i);
            T found = child as T;
            if (found != null && (match == null || match(found)))
            {
                return found;
            }
            FContainer childContainer = child as FContainer;
            found = childContainer != null ? Find<T>(childContainer, match) : null;
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    // A touch that begins and ends on a stage point, a frame each.
    private static void Tap(Vector2 point)
    {
        Vector2 pixel = new Vector2((point.x + Futile.screen.halfWidth) * Futile.displayScale, (point.y + Futile.screen.halfHeight) * Futile.displayScale);
        Input.SimulateTouch(0, pixel, TouchPhase.Began);
        EngineLoop.Step();
        Input.SimulateTouch(0, pixel, TouchPhase.Ended);
        EngineLoop.Step();
    }

    // Futile on a 960x640 screen, centre origin, as Main.Start sets it up (one resolution level).
    private static void StartFutile()
    {
        Screen.SetResolution(960, 640, false);
        Futile futile = new GameObject("Futile").AddComponent<Futile>();
        FutileParams fparams = new FutileParams(true, true, true, true);
        fparams.AddResolutionLevel(4096f, 1f, 1f, string.Empty);
        fparams.origin = new Vector2(0.5f, 0.5f);
        futile.Init(fparams);
        Go.duplicatePropertyRule = GoDuplicatePropertyRuleType.RemoveRunningProperty;
    }

    private void UseResources(string path, string text)
    {
        _resourcesRoot = Path.Combine(Path.GetTempPath(), "playpath-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(_resourcesRoot, path)));
        File.WriteAllText(Path.Combine(_resourcesRoot, path), text);
        Resources.rootPath = _resourcesRoot;
    }

    [Fact]
    public void CharacterTableIsReadWithItsSkills()
    {
        UseResources("Levels/Characters.json", "{\"characters\": [{\"id\": 19, \"life\": 12, \"asset\": \"skeleton\", " +
            "\"bgasset\": \"bg\", \"name\": \"Skeleton\", \"Attacks\": 3, \"skills\": [{\"type\": \"BadGuy\", " +
            "\"param0\": 0.5, \"randomratio\": 0.25}]}]}");
        Setting.Instance.ClearCache();
        Level.Instance.ClearCache();

        JsonCharacter character = Level.Instance.GetCharacter(19);

        Assert.Equal(12, character.GetLife());
        Assert.Equal(3, character.GetAttack());
        Assert.Equal("Skeleton", character.GetName());
        JsonCharacterSkill skill = Assert.Single(character.GetCharacterSkills());
        Assert.Equal(CharacterDataSkills.BadGuy, skill.skill.skill);
        Assert.Equal(0.5f, skill.skill.param0);
        Assert.Equal(0.25f, skill.randomRatio);
        Assert.Null(Level.Instance.GetCharacter(20));
    }

    [Fact]
    public void PostProcessingEffectIsSharedAndEndsWithItsTween()
    {
        StartFutile();
        ImplosePostProcessing effect = ImplosePostProcessing.Get();
        Assert.Same(effect, ImplosePostProcessing.Get());

        effect.StartIt(new Vector2(240f, 0f), 0.04f, 0.5f);
        Assert.Equal(0.75f, effect.centerX, 3);
        Assert.Equal(0.5f, effect.radiusX, 3);
        EngineLoop.Run(0.1f);
        Assert.NotEqual(0f, effect.amplitude);

        EngineLoop.Run(0.5f);
        Assert.True(effect == null);
        Assert.True(ImplosePostProcessing.Get() != null);
        Assert.NotSame(effect, ImplosePostProcessing.Get());
    }

    [Fact]
    public void TutorialShowsItsBubbleAtItsNodeAndIsRecordedAsShown()
    {
        PageGame page = StartGame();
        // The first turn's welcome tutorial (no node) is up and recorded.
        Assert.True(ContextualPopupManager.Instance.IsABubbleDisplayed());
        Assert.True(TutoManager.instance.IsTutoAlreadyShown(TutoType.GridShow));
        ContextualPopupManager.Instance.Hide();
        FNode node = page.GetKillCounterNode();

        // A new turn, as a swipe starts it, empties the queue.
        TutoManager.instance.StartOfTurn();
        TutoManager.instance.RequestShowTutoEndOfTurn(TutoType.EnemyDead, node, Vector2.zero, null, null, 25f);
        Assert.True(TutoManager.instance.EndOfTurn());
        Assert.False(TutoManager.instance.IsTutoAlreadyShown(TutoType.EnemyDead));
        EngineLoop.Run(1f);

        FSpeechBubble bubble = Find<FSpeechBubble>(Main.instance.popupsContainer);
        Vector2 bubblePos = bubble.LocalToGlobal(Vector2.zero);
        Vector2 nodePos = node.LocalToGlobal(Vector2.zero);
        Assert.True(Mathf.Abs(bubblePos.x - nodePos.x) <= bubble.width * 0.5f);
        Assert.True(Mathf.Abs(bubblePos.y - nodePos.y) - bubble.height * 0.5f >= 25f);
        Assert.NotNull(Find<FLabel>(bubble, label => label.text == "成就"));
        Assert.True(TutoManager.instance.IsTutoAlreadyShown(TutoType.EnemyDead));
        // Saved: a reload still knows it, so it is not queued again.
        TutoManager.instance.Load();
        TutoManager.instance.StartOfTurn();
        TutoManager.instance.RequestShowTutoEndOfTurn(TutoType.EnemyDead, node, Vector2.zero, null);
        Assert.False(TutoManager.instance.EndOfTurn());
    }

    [Fact]
    public void PopupButtonCallsItsTargetsMethodWithItsData()
    {
        StartGame();
        ContextualPopupManager.Instance.Hide();
        Main.instance.TestsWarning();
        EngineLoop.Run(1f);
        Popup popup = PopupManager.Instance.TopPopup();
        FButton email = Find<FButton>(popup.pseudoHtmlText);
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            Tap(email.LocalToGlobal(Vector2.zero));
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("OpenURL: mailto:feedback@mail.example", output.ToString());
    }

    [Fact]
    public void LosangePopupGrowsFromTheLightAndClosesOnATap()
    {
        PageGame page = StartGame();
        ContextualPopupManager.Instance.Hide();
        int closed = 0;

        page.ShowLosange("losange_food4", () => closed++);
        FSprite losange = Find<FSprite>(page, sprite => sprite.element.name == "losange_food4");
        Assert.Equal(0f, losange.alpha);
        Assert.False(page.CanSwipe());
        EngineLoop.Run(1f);
        Assert.Equal(1f, losange.alpha);
        Assert.True(losange.scale > 1f);
        Assert.True(page.IsLosangeShown());

        Tap(Vector2.zero);
        Assert.False(page.IsLosangeShown());
        EngineLoop.Run(0.5f);
        Assert.Null(losange.container);
        Assert.Equal(1, closed);
        Assert.True(page.CanSwipe());
    }

    [Fact]
    public void PickedUpWeaponShowsInTheHerosStatus()
    {
        PageGame page = StartGame();
        CharacterTile hero = page._grid.getCurrentHeroTile();
        AttackTile weapon = new AttackTile(page._grid, 0, 0);
        weapon.CreateViewHierarchy();
        page._grid.AddChild(weapon);

        hero.Merge(weapon, false);
        EngineLoop.Run(0.5f);

        CharacterStatus status = hero.character.status;
        Assert.Equal(2, hero.characterData.attack);
        Assert.Equal("2", status.attackLabel.text);
        Assert.NotNull(Find<FSprite>(status, sprite => sprite.isVisible && sprite.element.name == "weapon0_eq"));
    }

    [Fact]
    public void BlockedSwipeShakeLeavesTheBoardWhereItWas()
    {
        PageGame page = StartGame();
        GridBg gridBg = Find<GridBg>(page);
        Vector2 position = gridBg.GetPosition();

        page.ShakePeaceTimeBlocked();
        EngineLoop.Run(0.5f);
        Assert.NotEqual(position, gridBg.GetPosition());
        EngineLoop.Run(1.1f);
        Assert.Equal(position, gridBg.GetPosition());
    }

    [Fact]
    public void DamageFlashFollowsTheIconAndGoesAway()
    {
        PageGame page = StartGame();
        CharacterStatus status = page._grid.getCurrentHeroTile().character.status;

        status.ShowAttackDamage(1);
        FSprite flash = (FSprite)page.additiveShaderContainer.GetChildAt(0);
        Assert.Equal(FShader.AdditiveColor, flash.shader);
        status.x += 10f;
        EngineLoop.Step();
        Assert.Equal(Find<FSprite>(status).LocalToGlobal(Vector2.zero), flash.LocalToGlobal(Vector2.zero));
        EngineLoop.Run(0.6f);
        Assert.Equal(0, page.additiveShaderContainer.GetChildCount());
    }
}
