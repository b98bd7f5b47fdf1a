// Tests of the start (GameStart, as the host calls it): the first launch with its name prompt and
// mode choice, the start up to the game page and the loading bar; and the helpers every test file
// shares to launch and play the game as the host does.
namespace Game.Tests;

using System;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Launches the game as the host does (a fresh engine, the data folder, the 720x1280 screen, the
// scene through GameStart) and plays it with keys, touches and clicks. The game's static
// singletons outlive EngineLoop.Reset, so a launch puts them back as a new process has them, and
// the end of a test leaves them as they were found.
internal static class Run
{
    private static string _firstDataPath;

    public static string Launch(string dir = null, Player saved = null)
    {
        End(null);
        _firstDataPath = _firstDataPath ?? Application.persistentDataPath;
        dir = dir ?? Path.Combine(Path.GetTempPath(), "play-" + Guid.NewGuid().ToString("N"));
        Application.persistentDataPath = dir;
        if (saved != null)
        {
            PlayerPrefs.SetString("player", JsonConvert.SerializeObject(saved));
        }
        PlayfabManager.playFabId = null;
        PlayfabManager.shouldSave = false;
        Main.instance = null;
        Futile.sinceFromLastSaveTime = 0f;
        FSoundManager.isMuted = false;
        Setting.Instance.ClearCache();
        Level.Instance.ClearCache();
        GenericProgressData.Instance.Load();
        GenericProgressData.Instance.ResetCurrentGameSession();
        TutoManager.instance.Load();
        Screen.SetResolution(720, 1280, false);
        GameStart.Create();
        EngineLoop.Step();
        return dir;
    }

    // A saved player in upgrade (Sheng) or challenge mode, past the name prompt.
    public static Player Player(bool upgradeMode = true, int silver = 100)
    {
        return new Player { Mode = upgradeMode, number = 1, SilverSum = silver };
    }

    // A saved game restored with this board (each tile with its cell and type), with every
    // tutorial already shown and, unless a test sets the session's countdown, no enemy coming.
    public static string LaunchBoard(Player player, params GridTile[] tiles)
    {
        string dir = Launch(null, player);
        foreach (TutoType type in Enum.GetValues(typeof(TutoType)))
        {
            TutoManager.instance.TutoHasBeenShown(type);
        }
        GameSessionData session = GenericProgressData.Instance.currentGameSession;
        session.tiles = new GridTile[16];
        foreach (GridTile tile in tiles)
        {
            session.tiles[tile.r * 4 + tile.c] = tile;
        }
        session.dayCountdown = 20;
        Wait(1);
        return dir;
    }

    public static GridTile Cell(GridTile tile, int type)
    {
        tile.InitType(type);
        return tile;
    }

    public static GridTile NewHero(int r, int c, int type = 1)
    {
        return Cell(new CharacterTile(null, r, c), type);
    }

    // A 黄巾军 (life 10) unless a type is given.
    public static GridTile NewEnemy(int r, int c, int type = 69)
    {
        return Cell(new CharacterTile(null, r, c), type);
    }

    public static GridTile At(int r, int c)
    {
        return Page._grid.tiles[r * 4 + c];
    }

    public static CharacterTile Hero
    {
        get { return Page._grid.getCurrentHeroTile(); }
    }

    public static void End(string dir)
    {
        EngineLoop.Reset();
        // The bubble and popup managers are singletons, made with Futile's atlas once one was
        // loaded: what a test leaves open is closed.
        if (Futile.atlasManager != null)
        {
            ContextualPopupManager.Instance.Hide();
            while (PopupManager.Instance.IsAPopupDisplayed())
            {
                PopupManager.Instance.HideTopPopup();
            }
        }
        if (dir != null)
        {
            Directory.Delete(dir, true);
            Application.persistentDataPath = _firstDataPath;
            GenericProgressData.Instance.Load();
            GenericProgressData.Instance.ResetCurrentGameSession();
            TutoManager.instance.Load();
        }
    }

    public static PageGame Page
    {
        get { return Main.instance._currentPage as PageGame; }
    }

    public static void Wait(float seconds)
    {
        EngineLoop.Run(seconds);
    }

    public static void Key(KeyCode key)
    {
        Input.SimulateKeyDown(key);
        EngineLoop.Step();
    }

    // Stage points, origin at the screen centre, as the host takes them.
    public static void Touch(TouchPhase phase, float x, float y)
    {
        Input.SimulateTouch(0, new Vector2(Screen.width / 2f + x * Futile.displayScale, Screen.height / 2f + y * Futile.displayScale), phase);
        EngineLoop.Step();
    }

    public static void Tap(float x, float y)
    {
        Touch(TouchPhase.Began, x, y);
        Touch(TouchPhase.Ended, x, y);
    }

    public static void Tap(FNode node)
    {
        Vector2 point = node.LocalToGlobal(Vector2.zero);
        Tap(point.x, point.y);
    }

    public static void Drag(float x1, float y1, float x2, float y2)
    {
        Touch(TouchPhase.Began, x1, y1);
        Touch(TouchPhase.Moved, x2, y2);
        Touch(TouchPhase.Ended, x2, y2);
    }

    public static void Click(string name)
    {
        Button button = Array.FindLast(UnityEngine.Object.FindObjectsOfType<Button>(), b => b.gameObject.name == name);
        Assert.True(button != null, "no active button " + name);
        button.onClick.Invoke();
        EngineLoop.Step();
    }

    public static bool Shown(string name)
    {
        GameObject go = GameObject.Find(name);
        return go != null;
    }

    // The first node of this kind (and match) in the container's tree, depth first.
    public static T Find<T>(FContainer container, Func<T, bool> match = null) where T : FNode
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

    // What the game writes to standard output (Debug.Log, OpenURL...) while the action runs.
    public static string Log(Action action)
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    // The HUD buttons' centres on this screen (the first three are drawn away from their node).
    public const float PauseX = -107.5f, PauseY = 84.4f, SetX = -142.5f, SetY = 89f, RankingX = -44.6f, RankingY = 91.3f;
    public const float ButtonsY = -240f, ShopX = -84f, BaggageX = -60f, ReinforcementsX = -36f, NightattackX = -12f,
        PayTributeX = 12f, SilkbagX = 36f, RumorX = 60f, PropX = 84f, WanfaX = 108f;
}

public class StartTests : IDisposable
{
    private string _dir;

    public void Dispose()
    {
        Run.End(_dir);
    }

    [Fact]
    public void FirstLaunchAsksForANameAndAModeAndWaits()
    {
        _dir = Run.Launch();
        Run.Wait(2);

        Assert.True(Run.Shown("Tipsname"));
        Assert.True(Run.Shown("Biao") && Run.Shown("Sheng"));
        Assert.Null(Main.instance);
        Assert.False(UiGame.Instance.obj.activeSelf);
    }

    [Fact]
    public void NameEntryRefusesBannedWordsAndLongNamesAndKeepsAGoodOne()
    {
        _dir = Run.Launch();
        InputField input = GameObject.Find("inputName").GetComponent<InputField>();

        input.text = "我是管理员";
        Run.Click("OkBtn");
        Assert.True(Run.Shown("Tipsname"));
        input.text = "一二三四五六七";
        Run.Click("OkBtn");
        Assert.True(Run.Shown("Tipsname"));
        input.text = "小明";
        Run.Click("OkBtn");

        Assert.False(Run.Shown("Tipsname"));
        Assert.Equal("小明", UiGame.Instance.player.NameText);
        Assert.Equal(1, UiGame.Instance.player.number);
    }

    [Fact]
    public void ChallengeChoiceStartsTheGameInChallengeMode()
    {
        _dir = Run.Launch();
        Run.Click("Biao");
        Run.Wait(1);

        Assert.False(Run.Shown("Ima"));
        Assert.False(UiGame.Instance.player.Mode);
        Assert.True(UiGame.Instance.isUpgradeState);
        Assert.NotNull(Run.Page);
    }

    [Fact]
    public void StartFadesToTheGamePageWithItsButtonsAndBoard()
    {
        _dir = Run.Launch();
        Run.Click("Sheng");
        Assert.IsType<Page>(Main.instance._currentPage);
        Run.Wait(1);

        Assert.IsType<PageGame>(Main.instance._currentPage);
        Assert.Equal(16, Run.Page._grid.tiles.Length);
        Assert.Contains("FSprite \"shop\"", FRenderer.DescribeFrame());
        Assert.Equal(12, Run.Page._childNodes.FindAll(n => n is FPageGameButton).Count);
    }

    [Fact]
    public void FirstTurnBringsTheHeroInAndTheWelcomeTutorial()
    {
        _dir = Run.Launch();
        Run.Click("Sheng");
        Run.Wait(8);

        Assert.Equal(1, Run.Page._grid.getCurrentHeroTile().type1);
        Assert.False(Run.Page._grid.TurnPending());
        Assert.True(ContextualPopupManager.Instance.IsABubbleDisplayed());
        Assert.Contains("FSprite \"hero1\"", FRenderer.DescribeFrame());
    }

    // The log-in answers at once here; the bar shows while it is still pending.
    [Fact]
    public void LoadingBarHoldsTheGameUntilTheLogInThenShowsTheSecondInstructions()
    {
        _dir = Run.Launch();
        Run.Click("CancelBtn");
        Main main = UiGame.Instance.obj.GetComponent<Main>();
        main.hasObtainSessionData = false;
        Run.Click("Sheng");
        Run.Wait(1);
        Assert.True(Run.Shown("ProgressbarPanel"));
        Assert.False(Run.Page.CanSlide);

        main.hasObtainSessionData = true;
        Run.Wait(7);

        Assert.False(Run.Shown("ProgressbarPanel"));
        Assert.True(Run.Shown("GameInstructions1"));
        Assert.NotNull(Run.Page._grid.getCurrentHeroTile());
    }
}
