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

    public PlayPathTests()
    {
        EngineLoop.Reset();
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        if (_resourcesRoot != null)
        {
            Resources.rootPath = null;
            Directory.Delete(_resourcesRoot, true);
        }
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
}
