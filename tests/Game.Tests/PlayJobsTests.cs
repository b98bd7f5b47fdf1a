// One test a play job (numbers of jobs.md), each through the game launched as the host launches
// it (GameStart), then tests of the rules those jobs rest on. Row 0 of the board is the bottom.
namespace Game.Tests;

using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayJobsTests : IDisposable
{
    private string _dir;
    private GameServer _server;

    public void Dispose()
    {
        Run.End(_dir);
        if (_server != null)
        {
            _server.Stop();
            Environment.SetEnvironmentVariable("GAME_SERVER_ROOT", null);
        }
    }

    private static GridTile Hero(int r, int c, int type = 1)
    {
        return Run.Cell(new CharacterTile(null, r, c), type);
    }

    private static GridTile Enemy(int r, int c, int type = 69)
    {
        return Run.Cell(new CharacterTile(null, r, c), type);
    }

    private void Launch(Player player, params GridTile[] tiles)
    {
        _dir = Run.LaunchBoard(player, tiles);
    }

    private static CharacterTile CharacterAt(int r, int c)
    {
        return Assert.IsType<CharacterTile>(Run.At(r, c));
    }

    private static void Swipe(KeyCode key)
    {
        Run.Key(key);
        Run.Wait(2);
    }

    // Hero at (0,0) with this attack and life, a 黄巾军 (life 10) with this attack beside it.
    private void LaunchFight(Player player, int heroAttack, int heroLife, int enemyAttack)
    {
        Launch(player, Hero(0, 0), Enemy(0, 1));
        Run.Hero.characterData.attack = heroAttack;
        Run.Hero.characterData.remainingLife = heroLife;
        CharacterAt(0, 1).characterData.attack = enemyAttack;
    }

    private string[] Received()
    {
        lock (_server.received)
        {
            return _server.received.ToArray();
        }
    }

    private static List<string> Buttons()
    {
        return new List<Button>(UnityEngine.Object.FindObjectsOfType<Button>()).ConvertAll(b => b.gameObject.name);
    }

    [Fact]
    public void Job09_SwipeByDragAndByKeyMovesTheTiles()
    {
        Launch(Run.Player(), Hero(3, 3));
        Run.Touch(TouchPhase.Began, 0, -20);
        Run.Touch(TouchPhase.Moved, -40, -20);
        Run.Touch(TouchPhase.Ended, -40, -20);
        Run.Wait(2);
        Assert.Equal(0, Run.Hero.c);

        Swipe(KeyCode.DownArrow);
        Assert.Equal(0, Run.Hero.r);
    }

    [Fact]
    public void Job10_TwoEqualItemsMergeIntoTheNextLevel()
    {
        Launch(Run.Player(), Hero(3, 3), Run.Cell(new AttackTile(null, 0, 2), 0), Run.Cell(new AttackTile(null, 0, 3), 0));
        Swipe(KeyCode.LeftArrow);

        Assert.Equal(1, Assert.IsType<AttackTile>(Run.At(0, 0)).type1);
    }

    [Fact]
    public void Job11_HeroPicksUpAWeaponAShieldAndFood()
    {
        Launch(Run.Player(), Hero(1, 1), Run.Cell(new AttackTile(null, 1, 0), 2), Run.Cell(new DefenseTile(null, 0, 0), 1));
        Swipe(KeyCode.LeftArrow);
        Swipe(KeyCode.DownArrow);

        Assert.Equal(8, Run.Hero.characterData.attack);
        Assert.Equal(4, Run.Hero.characterData.defense);
        Assert.Contains("FSprite \"weapon2_eq\"", FRenderer.DescribeFrame());
    }

    [Fact]
    public void Job12_TwoEqualEnemiesMergeIntoTheNextOne()
    {
        Launch(Run.Player(), Hero(3, 3), Enemy(1, 2, 24), Enemy(1, 3, 24));
        Swipe(KeyCode.LeftArrow);

        Assert.Equal(25, CharacterAt(1, 0).type1);
    }

    [Fact]
    public void Job13_BlockedEnemyFightsTheHeroWhoStrikesBack()
    {
        LaunchFight(Run.Player(), 4, 10, 3);
        Swipe(KeyCode.LeftArrow);

        Assert.Equal(7, Run.Hero.characterData.remainingLife);
        Assert.Equal(6, CharacterAt(0, 1).characterData.remainingLife);
    }

    [Fact]
    public void Job14_KillInUpgradeModeGivesTheEnemysSilverAndContribution()
    {
        LaunchFight(Run.Player(), 40, 10, 1);
        Swipe(KeyCode.LeftArrow);

        Assert.Null(Run.At(0, 1) as CharacterTile);
        Assert.Equal(1, GenericProgressData.Instance.currentGameSession.kills);
        Assert.Equal(101, UiGame.Instance.player.SilverSum);
        Assert.Equal(1, UiGame.Instance.player.ContributionSum);
    }

    [Fact]
    public void Job15_HeroDeathEndsTheGameWithTheRevivePanel()
    {
        LaunchFight(Run.Player(), 1, 1, 5);
        Swipe(KeyCode.LeftArrow);

        Assert.True(Run.Page._grid.gameover);
        Assert.True(Run.Shown("Resurrections"));
        Assert.Contains("复活", Buttons());
    }

    [Fact]
    public void Job16_EachSwipeBringsANewTile()
    {
        Launch(Run.Player(), Hero(3, 3));
        Swipe(KeyCode.LeftArrow);

        Assert.Equal(2, Array.FindAll(Run.Page._grid.tiles, t => t != null).Length);
    }

    [Fact]
    public void Job17_EndOfTurnCountsTheTurnAndTheDay()
    {
        Launch(Run.Player(), Hero(3, 3));
        Swipe(KeyCode.LeftArrow);

        Assert.False(Run.Page._grid.TurnPending());
        Assert.Equal(1, GenericProgressData.Instance.currentGameSession.turns);
        Assert.Equal(19, Run.Page._grid._dayCountdown);
    }

    [Fact]
    public void Job18_NightfallWallsTheCharactersIn()
    {
        Launch(Run.Player(), Hero(3, 3));
        GenericProgressData.Instance.currentGameSession.dayCountdown = 0;
        Swipe(KeyCode.LeftArrow);
        Assert.Contains("FSprite \"newnight\"", FRenderer.DescribeFrame());
        Run.Tap(0, 0);
        Run.Wait(1);

        Assert.True(Run.Hero.wallsProtection);
        Assert.Contains("FSplitSprite \"moon\"", FRenderer.DescribeFrame());
    }

    [Fact]
    public void Job19_21_EatingFood16ShowsTheAchievementLosangeUntilATap()
    {
        Launch(Run.Player(), Hero(0, 1), Run.Cell(new HealthTile(null, 0, 0), 3));
        Swipe(KeyCode.LeftArrow);
        Assert.Contains("FSprite \"losange_food4\"", FRenderer.DescribeFrame());
        Assert.True(Run.Page._grid.TurnPending());

        Run.Tap(0, 0);
        Run.Wait(1);
        Assert.DoesNotContain("losange_food4", FRenderer.DescribeFrame());
        Assert.False(Run.Page._grid.TurnPending());
    }

    [Fact]
    public void Job20_TheTwentiethKillSchedulesABoss()
    {
        LaunchFight(Run.Player(false), 40, 10, 1);
        GenericProgressData.Instance.currentGameSession.kills = 19;
        Swipe(KeyCode.LeftArrow);

        Assert.Equal(1001, GenericProgressData.Instance.currentGameSession.bossOn);
    }

    [Fact]
    public void Job23_24_ShopSellsAPropForSilver()
    {
        Launch(Run.Player(true, 100), Hero(3, 3));
        Run.Tap(Run.ShopX, Run.ButtonsY);
        Run.Wait(0.1f);
        Assert.True(Run.Shown("shop"));
        Assert.False(Run.Page.CanSlide);

        Run.Click("BloodDefenseBtn");
        Assert.Equal("成功购买1个辎重道具", GameObject.Find("tipsText").GetComponent<Text>().text);
        Run.Click("BloodDefenseBtn");
        Assert.Equal("您的银两不够", GameObject.Find("tipsText").GetComponent<Text>().text);
        Run.Click("CloseBtn");

        Assert.Equal(40, UiGame.Instance.player.SilverSum);
        Assert.Equal(2, UiGame.Instance.player.PropAddBloodDefenseNum);
        Assert.True(Run.Page.CanSlide);
    }

    [Fact]
    public void Job26_27_30_PropsStrengthenTheHeroAndRaiseTheContribution()
    {
        Player player = Run.Player();
        player.PropAddAttackNum = 1;
        player.PayTributeNum = 1;
        Launch(player, Hero(3, 3));
        Run.Hero.characterData.remainingLife = 2;
        Run.Tap(Run.BaggageX, Run.ButtonsY);
        Run.Tap(Run.ReinforcementsX, Run.ButtonsY);
        Run.Tap(Run.PayTributeX, Run.ButtonsY);

        Assert.Equal(5, Run.Hero.characterData.defense);
        Assert.Equal(7, Run.Hero.characterData.remainingLife);
        Assert.Equal(5, Run.Hero.characterData.attack);
        Assert.Equal(100, UiGame.Instance.player.ContributionSum);
        Assert.Equal(0, UiGame.Instance.player.PropAddBloodDefenseNum + UiGame.Instance.player.PropAddAttackNum + UiGame.Instance.player.PayTributeNum);
    }

    [Fact]
    public void Job28_NightAttackTakesTheWallsDown()
    {
        Player player = Run.Player();
        player.PropInNightAttackNum = 1;
        Launch(player, Hero(3, 3));
        GenericProgressData.Instance.currentGameSession.dayCountdown = 0;
        Swipe(KeyCode.LeftArrow);
        Run.Tap(0, 0);
        Run.Wait(1);
        Assert.True(Run.Hero.wallsProtection);

        Run.Tap(Run.NightattackX, Run.ButtonsY);

        Assert.False(Run.Hero.wallsProtection);
        Assert.True(Run.Page._grid.IsNightAttack);
        Assert.Equal(0, UiGame.Instance.player.PropInNightAttackNum);
    }

    [Fact]
    public void Job29_RumorSparesTheHeroFromTheNextBlow()
    {
        Player player = Run.Player();
        player.RumorNumber = 1;
        LaunchFight(player, 1, 10, 5);
        Run.Tap(Run.RumorX, Run.ButtonsY);
        Assert.True(Run.Page._grid.IsRumor);
        Swipe(KeyCode.LeftArrow);

        Assert.Equal(10, Run.Hero.characterData.remainingLife);
        Assert.False(Run.Page._grid.IsRumor);
    }

    [Fact]
    public void Job31_SilkBagWithoutAVideoShowsTheLoadingPanelFor7Seconds()
    {
        Launch(Run.Player(), Hero(3, 3));
        Run.Tap(Run.SilkbagX, Run.ButtonsY);
        Assert.True(Run.Shown("PanelAdloading(Clone)"));

        Run.Wait(7);
        Assert.False(Run.Shown("PanelAdloading(Clone)"));
    }

    [Fact]
    public void Job32_33_AdRewardAddsAPropToTheStockThenTheSilkBagCoolsDown()
    {
        Player stock = Run.Player();
        stock.PropAddAttackNum = stock.PropInNightAttackNum = stock.RumorNumber = 1;
        Launch(stock, Hero(3, 3));
        GameObject.Find("TapDaqManager").SendMessage("adsOnLoadSuccess");
        Run.Tap(Run.SilkbagX, Run.ButtonsY);
        GameObject.Find("TapDaqManager").SendMessage("adsOnClose", "2");
        Run.Wait(0.1f);
        Player player = UiGame.Instance.player;
        int props = player.PropAddBloodDefenseNum + player.PropAddAttackNum + player.PropInNightAttackNum + player.RumorNumber;
        Run.Click("ReceiveBtn");
        Assert.Equal(props + 1, player.PropAddBloodDefenseNum + player.PropAddAttackNum + player.PropInNightAttackNum + player.RumorNumber);

        Run.Tap(Run.SilkbagX, Run.ButtonsY);
        Assert.Equal("请倒计时结束再点击！", GameObject.Find("text").GetComponent<Text>().text);
        Run.Wait(61);
        Assert.False(UiGame.Instance.PropTrue);
    }

    [Fact]
    public void Job23_ChallengeModeAllowsThreePropsAGame()
    {
        Player player = Run.Player(false);
        player.PropNumber = 3;
        Launch(player, Hero(3, 3));
        Run.Tap(Run.BaggageX, Run.ButtonsY);

        Assert.True(Run.Shown("PropNumberTips"));
        Assert.Equal(1, UiGame.Instance.player.PropAddBloodDefenseNum);
    }

    [Fact]
    public void Job36_DragLeavingAHudButtonSwipesTheBoard()
    {
        Launch(Run.Player(), Hero(3, 3));
        Run.Touch(TouchPhase.Began, Run.PropX, Run.ButtonsY);
        Run.Touch(TouchPhase.Moved, Run.PropX, Run.ButtonsY + 40);
        Run.Touch(TouchPhase.Moved, Run.PropX - 40, Run.ButtonsY + 40);
        Run.Touch(TouchPhase.Ended, Run.PropX - 40, Run.ButtonsY + 40);
        Run.Wait(2);

        Assert.Equal(0, Run.Hero.c);
        Assert.False(Run.Shown("PropPanel"));
    }

    [Fact]
    public void Job37_PauseMenuListsItsButtonsAndClosesOnItsBackground()
    {
        Launch(Run.Player(), Hero(3, 3));
        Run.Tap(Run.PauseX, Run.PauseY);
        Assert.False(Run.Page.CanSlide);
        Assert.Equal(new[] { "挑战模式", "重新开始", "退出游戏", "新手引导" }, Buttons().GetRange(Buttons().Count - 4, 4));

        Run.Click("losange_menu");
        Assert.False(Run.Shown("losange_menu"));
        Assert.True(Run.Page.CanSlide && Run.Page.CanOnClick);
    }

    [Fact]
    public void Job38_39_MenuModeButtonStartsANewGameInThatMode()
    {
        Launch(Run.Player(), Hero(3, 3), Run.Cell(new AttackTile(null, 0, 0), 2));
        Run.Tap(Run.PauseX, Run.PauseY);
        Run.Click("挑战模式");
        Run.Wait(9);

        Assert.False(UiGame.Instance.player.Mode);
        Assert.True(UiGame.Instance.isUpgradeState);
        Assert.Single(Array.FindAll(Run.Page._grid.tiles, t => t != null));
        Assert.False(Run.Shown("losange_menu"));
    }

    [Fact]
    public void Job39_ReviveBringsTheHeroBack()
    {
        LaunchFight(Run.Player(), 1, 1, 5);
        Swipe(KeyCode.LeftArrow);
        Run.Click("复活");
        Run.Wait(2);

        Assert.False(Run.Page._grid.gameover);
        Assert.NotNull(Run.Hero);
        Assert.False(Run.Shown("Resurrections"));
    }

    [Fact]
    public void Job39_51_TutorialButtonResetsAndShowsTheTutorials()
    {
        Launch(Run.Player(), Hero(3, 3));
        Run.Tap(Run.PauseX, Run.PauseY);
        Run.Click("新手引导");
        Run.Wait(1);

        Assert.True(ContextualPopupManager.Instance.IsABubbleDisplayed());
        Assert.Contains("欢迎您,勇士！", FRenderer.DescribeFrame());
        Assert.False(TutoManager.instance.IsTutoAlreadyShown(TutoType.PickWeapon));
    }

    [Fact]
    public void Job39_57_QuitButtonSavesAndQuits()
    {
        Launch(Run.Player(true, 77), Hero(3, 3));
        Run.Tap(Run.PauseX, Run.PauseY);
        Run.Click("退出游戏");

        Assert.True(EngineLoop.quitRequested);
        Assert.Contains("\"SilverSum\":77", PlayerPrefs.GetString("player"));
    }

    [Fact]
    public void Job40_ChallengeGameOverOffersOnlyTheModes()
    {
        LaunchFight(Run.Player(false), 1, 1, 5);
        Swipe(KeyCode.LeftArrow);

        List<string> buttons = Buttons();
        Assert.Contains("挑战模式", buttons);
        Assert.Contains("升级模式", buttons);
        Assert.DoesNotContain("复活", buttons);
        Run.Click("CloseBtn");
        Assert.False(Run.Shown("Resurrections"));
    }

    [Fact]
    public void Job41_Button11NightAttacksPastTheChallengeLimit()
    {
        Player player = Run.Player(false);
        player.PropNumber = 3;
        player.PropInNightAttackNum = 1;
        Launch(player, Hero(3, 3));
        GenericProgressData.Instance.currentGameSession.dayCountdown = 0;
        Swipe(KeyCode.LeftArrow);
        Run.Tap(0, 0);
        Run.Wait(1);
        Run.Click("11");

        Assert.True(Run.Page._grid.IsNightAttack);
        Assert.False(Run.Hero.wallsProtection);
    }

    [Fact]
    public void Job42_43_InstructionPanelsHoldTheGameUntilBack()
    {
        Launch(Run.Player(), Hero(3, 3));
        Run.Tap(Run.WanfaX, Run.ButtonsY);
        Assert.True(Run.Shown("GameInstructions"));
        Assert.False(Run.Page.CanSlide);
        Run.Click("InstructionsBackBtn");
        Assert.True(Run.Page.CanSlide);

        Run.Tap(Run.PropX, Run.ButtonsY);
        Run.Wait(0.1f);
        Assert.False(Run.Page.CanSlide);
        Run.Click("BackBtn");
        Assert.False(Run.Shown("PropPanel"));
        Run.Wait(0.1f);
        Assert.True(Run.Page.CanSlide && Run.Page.CanOnClick);
    }

    [Fact]
    public void Job44_SettingsTurnTheSoundOff()
    {
        Launch(Run.Player(), Hero(3, 3));
        Run.Tap(Run.SetX, Run.SetY);
        Assert.True(Run.Shown("set"));
        Run.Click("MusicBtn");
        Run.Click("CloseBtn");

        Assert.True(FSoundManager.isMuted);
        Assert.False(Run.Shown("set"));
    }

    [Fact]
    public void Job45_RankingListsThePlayersByKills()
    {
        LaunchFight(Run.Player(), 40, 10, 1);
        Swipe(KeyCode.LeftArrow);
        Run.Tap(Run.RankingX, Run.RankingY);
        Run.Wait(0.1f);

        Assert.Equal("1", GameObject.Find("MaxKillsText").GetComponent<Text>().text);
        Assert.Equal(PlayfabManager.playFabId, GameObject.Find("PlayFabIdText").GetComponent<Text>().text);
    }

    [Fact]
    public void Job48_50_PickUpTutorialShowsAfterTheTurnAndAKeyHidesIt()
    {
        Launch(Run.Player(), Hero(0, 1), Run.Cell(new DefenseTile(null, 0, 0), 0));
        TutoManager.instance.ResetTutos();
        TutoManager.instance.TutoHasBeenShown(TutoType.GridShow);
        Swipe(KeyCode.LeftArrow);
        Assert.Contains("FLabel \"盔甲\"", FRenderer.DescribeFrame());
        Run.Wait(1);

        Run.Key(KeyCode.UpArrow);
        Assert.False(ContextualPopupManager.Instance.IsABubbleDisplayed());
        Assert.True(TutoManager.instance.IsTutoAlreadyShown(TutoType.PickShield));
    }

    [Fact]
    public void Job49_NightfallTutorialShowsOnceTheLosangeCloses()
    {
        Launch(Run.Player(), Hero(3, 3));
        TutoManager.instance.ResetTutos();
        TutoManager.instance.TutoHasBeenShown(TutoType.GridShow);
        GenericProgressData.Instance.currentGameSession.dayCountdown = 0;
        Swipe(KeyCode.LeftArrow);
        Run.Tap(0, 0);
        Run.Wait(1);

        Assert.True(ContextualPopupManager.Instance.IsABubbleDisplayed());
        Assert.True(TutoManager.instance.IsTutoAlreadyShown(TutoType.PeaceTime));
    }

    [Fact]
    public void Job55_56_EveryTurnIsSavedInThePlayerPrefs()
    {
        Launch(Run.Player(), Hero(3, 3));
        Swipe(KeyCode.LeftArrow);

        byte[] session = Convert.FromBase64String(PlayerPrefs.GetString("gamesession0.data"));
        Assert.Equal(10, BitConverter.ToInt32(session, 0));
        Assert.Equal(19, BitConverter.ToInt32(session, 8));
        Assert.True(PlayerPrefs.HasKey("generic_progress.data"));
    }

    [Fact]
    public void Job57_58_59_61_RestartAfterEscapeRestoresBoardPlayerAndTutorials()
    {
        Player player = Run.Player(true, 55);
        player.NameText = "小明";
        Launch(player, Hero(3, 3), Run.Cell(new DefenseTile(null, 0, 0), 2));
        Swipe(KeyCode.LeftArrow);
        string board = FRenderer.DescribeFrame();
        Run.Key(KeyCode.Escape);
        Assert.True(EngineLoop.quitRequested);

        Run.Launch(_dir);
        Run.Wait(2);
        Assert.Equal(3, Run.Hero.r);
        Assert.Equal(0, Run.Hero.c);
        Assert.Equal(2, Assert.IsType<DefenseTile>(Run.At(0, 0)).type1);
        Assert.Equal(55, UiGame.Instance.player.SilverSum);
        Assert.Equal("小明", UiGame.Instance.player.NameText);
        Assert.False(ContextualPopupManager.Instance.IsABubbleDisplayed());
    }

    [Fact]
    public void Job60_NewGameDropsTheBoardAndKeepsThePlayTime()
    {
        LaunchFight(Run.Player(), 40, 10, 1);
        Swipe(KeyCode.LeftArrow);
        Run.Tap(Run.PauseX, Run.PauseY);
        Run.Click("重新开始");
        Run.Wait(1);

        Run.Wait(8);

        Assert.Equal(0, GenericProgressData.Instance.currentGameSession.kills);
        Assert.Single(Array.FindAll(Run.Page._grid.tiles, t => t != null));
        Assert.True(GenericProgressData.Instance.playDuration > 2f);
    }

    [Fact]
    public void Job71_72_PlayTimeIsReportedToTheServerEveryFiveMinutes()
    {
        _server = GameServer.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_ROOT", _server.Root);
        Launch(Run.Player(), Hero(3, 3));
        Run.Wait(301);
        DateTime end = DateTime.Now.AddSeconds(30);
        while (Received().Length == 0 && DateTime.Now < end)
        {
            System.Threading.Thread.Sleep(10);
        }

        Assert.Equal("/updateEveryDayTask", Assert.Single(Received()));
    }

    // Rules the jobs rest on.

    [Fact]
    public void SwipeNeedsMoreThan20PointsAndIsRefusedAtTheScreenEdge()
    {
        Launch(Run.Player(), Hero(3, 3));
        Run.Touch(TouchPhase.Began, 0, -20);
        Run.Touch(TouchPhase.Moved, -19, -20);
        Run.Touch(TouchPhase.Ended, -19, -20);
        Run.Touch(TouchPhase.Began, -178, -20);
        Run.Touch(TouchPhase.Moved, -178, -80);
        Run.Touch(TouchPhase.Ended, -178, -80);
        Run.Wait(2);

        Assert.Equal(3, Run.Hero.c);
        Assert.Equal(3, Run.Hero.r);
        Assert.Equal(0, GenericProgressData.Instance.currentGameSession.turns);
    }

    [Fact]
    public void KillingTheTablesLastEnemiesRewardsTheirOwnRow()
    {
        LaunchFight(Run.Player(), 500, 10, 1);
        CharacterTile enemy = CharacterAt(0, 1);
        enemy.InitType(92);
        Swipe(KeyCode.LeftArrow);

        Assert.False(Run.Page._grid.TurnPending());
        Assert.Equal(125, UiGame.Instance.player.SilverSum);
        Assert.Equal(25, UiGame.Instance.player.ContributionSum);
    }

    [Fact]
    public void EveryCharacterOfTheTableIsDrawnFromTheAtlases()
    {
        Launch(Run.Player(), Hero(3, 3));
        StringBuilder missing = new StringBuilder();
        foreach (int id in Level.Instance.GetCharacters().Keys)
        {
            CharacterTile tile = new CharacterTile(Run.Page._grid, 0, 0);
            tile.InitType(id);
            tile.CreateViewHierarchy();
            if (tile.character.sprite.element == null)
            {
                missing.Append(id).Append(' ');
            }
        }

        Assert.Equal(121, Level.Instance.GetCharacters().Count);
        Assert.Equal(string.Empty, missing.ToString());
        Assert.True(Level.Instance.GetCharacter(1).GetCharacterSkills()[0].skill.skill == CharacterDataSkills.GoodGuy);
        Assert.True(Level.Instance.GetCharacter(19).GetCharacterSkills()[0].skill.skill == CharacterDataSkills.BadGuy);
    }
}
