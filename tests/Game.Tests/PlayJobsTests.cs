// One test a play job, each through the game launched as the host launches
// it (Run), then tests of the rules those jobs rest on: swipes that play no turn, the prop limit,
// the damage flash, the tutorial bubble's place, the character table. Row 0 of the board is the
// bottom.
namespace Game.Tests;

using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayJobsTests : IDisposable
{
    /// <summary>
    /// Save directory of the launched game; Dispose hands it to Run.End, and relaunch tests reuse
    /// it.
    /// </summary>
    private string _dir;
    /// <summary>
    /// Set only by tests that start a local game server. Dispose then stops the server and clears
    /// the environment variable that points the game at it.
    /// </summary>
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

    private void Launch(Player player, params GridTile[] tiles)
    {
        // Launches from a fresh save holding this player and these tiles, and keeps the directory
        // for Dispose and for relaunching.
        _dir = Run.LaunchBoard(player, tiles);
    }

    private static CharacterTile CharacterAt(int r, int c)
    {
        // Fails the test unless a character tile sits at row r, column c.
        return Assert.IsType<CharacterTile>(Run.At(r, c));
    }

    private static void Swipe(KeyCode key)
    {
        // The key plays one swipe. Two seconds let the moves, fights and the new tile finish
        // before anything is asserted.
        Run.Key(key);
        Run.Wait(2);
    }

    // Hero at (0,0) with this attack and life, a 黄巾军 (life 10) with this attack beside it.
    private void LaunchFight(Player player, int heroAttack, int heroLife, int enemyAttack)
    {
        // The enemy at (0,1) is beside the hero in the bottom row, so a left swipe pushes it
        // against the hero, who cannot move, and they fight.
        Launch(player, Run.NewHero(0, 0), Run.NewEnemy(0, 1));
        Run.Hero.characterData.attack = heroAttack;
        Run.Hero.characterData.remainingLife = heroLife;
        CharacterAt(0, 1).characterData.attack = enemyAttack;
    }

    private string[] Received()
    {
        // The server records requests on its own thread. The lock and the copy give the test a
        // snapshot that cannot change while it asserts.
        lock (_server.received)
        {
            return _server.received.ToArray();
        }
    }

    private static List<string> Buttons()
    {
        // Names of the Buttons that FindObjectsOfType returns. By default it leaves out inactive
        // objects, so the list tells which buttons are showing.
        return new List<Button>(UnityEngine.Object.FindObjectsOfType<Button>()).ConvertAll(b => b.gameObject.name);
    }

    [Fact]
    public void SwipeByDragAndByKeyMovesTheTiles()
    {
        Launch(Run.Player(), Run.NewHero(3, 3));
        // A 40-point drag to the left, twice the 20-point threshold, moves the hero from column 3
        // to 0. The down key then takes it to row 0, the bottom.
        Run.Drag(0, -20, -40, -20);
        Run.Wait(2);
        Assert.Equal(0, Run.Hero.c);

        Swipe(KeyCode.DownArrow);
        Assert.Equal(0, Run.Hero.r);
    }

    [Fact]
    public void TwoEqualItemsMergeIntoTheNextLevel()
    {
        // Two level-0 attack tiles at columns 2 and 3 slide left and merge into one level-1 tile
        // at column 0.
        Launch(Run.Player(), Run.NewHero(3, 3), Run.Cell(new AttackTile(null, 0, 2), 0), Run.Cell(new AttackTile(null, 0, 3), 0));
        Swipe(KeyCode.LeftArrow);

        Assert.Equal(1, Assert.IsType<AttackTile>(Run.At(0, 0)).type1);
    }

    [Fact]
    public void HeroPicksUpAWeaponAShieldAndFood()
    {
        Launch(Run.Player(), Run.NewHero(1, 1), Run.Cell(new AttackTile(null, 1, 0), 2), Run.Cell(new DefenseTile(null, 0, 0), 1));
        // Left takes the hero from (1,1) onto the level-2 weapon at (1,0); down takes it onto the
        // level-1 shield at (0,0). The status label and the drawn weapon sprite follow the new
        // attack of 8.
        Swipe(KeyCode.LeftArrow);
        Swipe(KeyCode.DownArrow);

        Assert.Equal(8, Run.Hero.characterData.attack);
        Assert.Equal(4, Run.Hero.characterData.defense);
        Assert.Equal("8", Run.Hero.character.status.attackLabel.text);
        Assert.Contains("FSprite \"weapon2_eq\"", FRenderer.DescribeFrame());
    }

    [Fact]
    public void TwoEqualEnemiesMergeIntoTheNextOne()
    {
        // Two grade-24 enemies that meet on a left swipe become one enemy of grade 25.
        Launch(Run.Player(), Run.NewHero(3, 3), Run.NewEnemy(1, 2, 24), Run.NewEnemy(1, 3, 24));
        Swipe(KeyCode.LeftArrow);

        Assert.Equal(25, CharacterAt(1, 0).type1);
    }

    [Fact]
    public void BlockedEnemyFightsTheHeroWhoStrikesBack()
    {
        LaunchFight(Run.Player(), 4, 10, 3);
        // Trace: the hero (attack 4, life 10) and the enemy (attack 3, life 10) trade one blow
        // each, so 10 - 3 = 7 and 10 - 4 = 6.
        Swipe(KeyCode.LeftArrow);

        Assert.Equal(7, Run.Hero.characterData.remainingLife);
        Assert.Equal(6, CharacterAt(0, 1).characterData.remainingLife);
    }

    [Fact]
    public void KillInUpgradeModeGivesTheEnemysSilverAndContribution()
    {
        LaunchFight(Run.Player(), 40, 10, 1);
        // An attack of 40 kills the life-10 enemy in one blow. Silver goes from the starting 100
        // (the base in KillPastTheTablesLastIdTakesTheLastRowsRewards) to 101, and contribution to
        // 1.
        Swipe(KeyCode.LeftArrow);

        Assert.Null(Run.At(0, 1) as CharacterTile);
        Assert.Equal(1, GenericProgressData.Instance.currentGameSession.kills);
        Assert.Equal(101, UiGame.Instance.player.SilverSum);
        Assert.Equal(1, UiGame.Instance.player.ContributionSum);
    }

    [Fact]
    public void HeroDeathEndsTheGameWithTheRevivePanel()
    {
        LaunchFight(Run.Player(), 1, 1, 5);
        // With life 1 against an attack of 5 the hero dies, so the grid is game over and the
        // revive panel shows its button.
        Swipe(KeyCode.LeftArrow);

        Assert.True(Run.Page._grid.gameover);
        Assert.True(Run.Shown("Resurrections"));
        Assert.Contains("复活", Buttons());
    }

    [Fact]
    public void EachSwipeBringsANewTile()
    {
        Launch(Run.Player(), Run.NewHero(3, 3));
        // After one swipe the board holds the hero and exactly one new tile.
        Swipe(KeyCode.LeftArrow);

        Assert.Equal(2, Array.FindAll(Run.Page._grid.tiles, t => t != null).Length);
    }

    [Fact]
    public void EndOfTurnCountsTheTurnAndTheDay()
    {
        Launch(Run.Player(), Run.NewHero(3, 3));
        // The turn ends fully: nothing is pending, turns is 1 and the day countdown reads 19.
        Swipe(KeyCode.LeftArrow);

        Assert.False(Run.Page._grid.TurnPending());
        Assert.Equal(1, GenericProgressData.Instance.currentGameSession.turns);
        Assert.Equal(19, Run.Page._grid._dayCountdown);
    }

    [Fact]
    public void NightfallWallsTheCharactersIn()
    {
        Launch(Run.Player(), Run.NewHero(3, 3));
        // A countdown of 0 makes this swipe's turn bring the night. The tap dismisses the night
        // losange, and a second lets the walls and the moon appear.
        GenericProgressData.Instance.currentGameSession.dayCountdown = 0;
        Swipe(KeyCode.LeftArrow);
        Assert.Contains("FSprite \"newnight\"", FRenderer.DescribeFrame());
        Run.Tap(0, 0);
        Run.Wait(1);

        Assert.True(Run.Hero.wallsProtection);
        Assert.Contains("FSplitSprite \"moon\"", FRenderer.DescribeFrame());
    }

    [Fact]
    public void EatingFood16ShowsTheAchievementLosangeGrowingFromTheLightUntilATap()
    {
        // The hero at (0,1) moves left onto the level-3 health tile at (0,0).
        Launch(Run.Player(), Run.NewHero(0, 1), Run.Cell(new HealthTile(null, 0, 0), 3));
        Run.Key(KeyCode.LeftArrow);
        FSprite losange = null;
        // The losange appears some frames after the key, so the test steps up to 120 frames
        // looking for it.
        for (int frame = 0; frame < 120 && losange == null; frame++)
        {
            EngineLoop.Step();
            losange = Run.Find<FSprite>(Run.Page, sprite => sprite.element.name == "losange_food4");
        }
        // The losange starts transparent and swiping is blocked at once. A second later it is
        // fully opaque, scaled above 1, and the turn is still waiting on it.
        Assert.Equal(0f, losange.alpha);
        Assert.False(Run.Page.CanSwipe());
        Run.Wait(1);
        Assert.Equal(1f, losange.alpha);
        Assert.True(losange.scale > 1f);
        Assert.True(Run.Page.IsLosangeShown());
        Assert.True(Run.Page._grid.TurnPending());

        // A tap hides it at once. Half a second later the sprite is off the stage, the turn
        // completes and swiping works again.
        Run.Tap(0, 0);
        Assert.False(Run.Page.IsLosangeShown());
        Run.Wait(0.5f);
        Assert.Null(losange.container);
        Assert.False(Run.Page._grid.TurnPending());
        Assert.True(Run.Page.CanSwipe());
    }

    [Fact]
    public void TheTwentiethKillSchedulesABoss()
    {
        // Challenge mode, with 19 kills already, so this kill is the twentieth and sets bossOn.
        LaunchFight(Run.Player(false), 40, 10, 1);
        GenericProgressData.Instance.currentGameSession.kills = 19;
        Swipe(KeyCode.LeftArrow);

        Assert.Equal(1001, GenericProgressData.Instance.currentGameSession.bossOn);
    }

    [Fact]
    public void ShopSellsPropsForTheirPriceTimesTheCountWhileTheSilverLasts()
    {
        // An upgrade-mode player with exactly 100 silver.
        Launch(Run.Player(true, 100), Run.NewHero(3, 3));
        Run.Tap(Run.ShopX, Run.ButtonsY);
        Run.Wait(0.1f);
        Assert.True(Run.Shown("shop"));
        Assert.False(Run.Page.CanSlide);

        // Two reinforcements at 50, then two blood defenses at 60 that the silver left can't buy.
        Run.Click("AddBtn");
        // AddBtn raises the count to two before AttackBtn buys them. 2 x 50 = 100 spends all the
        // silver, so the 60-silver blood defense is refused, and the tip text hides within two
        // seconds.
        Run.Click("AttackBtn");
        Assert.Equal("成功购买2个援兵道具", GameObject.Find("tipsText").GetComponent<Text>().text);
        Run.Click("BloodDefenseBtn");
        Assert.Equal("您的银两不够", GameObject.Find("tipsText").GetComponent<Text>().text);
        Run.Wait(2);
        Assert.False(Run.Shown("tipsText"));
        Run.Click("CloseBtn");

        // The blood defense count of 1 is what the player already held, since that purchase was
        // refused.
        Assert.Equal(0, UiGame.Instance.player.SilverSum);
        Assert.Equal(2, UiGame.Instance.player.PropAddAttackNum);
        Assert.Equal(1, UiGame.Instance.player.PropAddBloodDefenseNum);
        // A purchase flags the save, and closing the shop lets the board slide again.
        Assert.True(PlayfabManager.shouldSave);
        Assert.True(Run.Page.CanSlide);
    }

    [Fact]
    public void PropsStrengthenTheHeroAndRaiseTheContribution()
    {
        Player player = Run.Player();
        player.PropAddAttackNum = 1;
        player.PayTributeNum = 1;
        Launch(player, Run.NewHero(3, 3));
        // Three taps use the baggage, reinforcement and tribute props. Together they take life
        // from 2 to 7, defense and attack to 5, contribution to 100, and leave every prop count at
        // 0.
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
    public void NightAttackTakesTheWallsDown()
    {
        Player player = Run.Player();
        player.PropInNightAttackNum = 1;
        Launch(player, Run.NewHero(3, 3));
        // Night comes first, so the hero has walls for the night attack prop to take down; its
        // count goes from 1 to 0.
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
    public void RumorSparesTheHeroFromTheNextBlow()
    {
        Player player = Run.Player();
        player.RumorNumber = 1;
        LaunchFight(player, 1, 10, 5);
        // The rumor is armed before the swipe. The enemy's blow of 5 leaves the hero at 10, and
        // the turn spends the flag.
        Run.Tap(Run.RumorX, Run.ButtonsY);
        Assert.True(Run.Page._grid.IsRumor);
        Swipe(KeyCode.LeftArrow);

        Assert.Equal(10, Run.Hero.characterData.remainingLife);
        Assert.False(Run.Page._grid.IsRumor);
    }

    [Fact]
    public void AfterAUseARebuyAddsOnlyWhatWasBought()
    {
        // The five shop buttons, each clicked once per round.
        string[] shop = { "BloodDefenseBtn", "AttackBtn", "NightAttackBtn", "RumorBtn", "ExperienceBtn" };
        // 640 silver pays for exactly two rounds of the five props. Ending at 0 with one of each
        // shows that the second round adds only what it bought, after the first round's props were
        // used.
        Player player = Run.Player(true, 640);
        player.PropAddBloodDefenseNum = 0;
        Launch(player, Run.NewHero(3, 3));
        // Night is brought in first so the night attack prop can be used in the first round.
        GenericProgressData.Instance.currentGameSession.dayCountdown = 0;
        Swipe(KeyCode.LeftArrow);
        Run.Tap(0, 0);
        Run.Wait(1);
        for (int round = 0; round < 2; round++)
        {
            Run.Tap(Run.ShopX, Run.ButtonsY);
            Run.Wait(0.1f);
            Array.ForEach(shop, Run.Click);
            Run.Click("CloseBtn");
            if (round == 0)
            {
                // Uses all five props between the rounds by tapping each HUD button's x.
                Array.ForEach(new[] { Run.BaggageX, Run.ReinforcementsX, Run.NightattackX, Run.RumorX, Run.PayTributeX }, x => Run.Tap(x, Run.ButtonsY));
            }
        }

        player = UiGame.Instance.player;
        Assert.Equal(0, player.SilverSum);
        Assert.Equal(new[] { 1, 1, 1, 1, 1 }, new[] { player.PropAddBloodDefenseNum, player.PropAddAttackNum, player.PropInNightAttackNum, player.RumorNumber, player.PayTributeNum });
    }

    [Fact]
    public void AfterARumorOrATributeTheHudAndTheRumorCountStay()
    {
        Player player = Run.Player();
        player.RumorNumber = 2;
        player.PayTributeNum = 1;
        Launch(player, Run.NewHero(3, 3));
        // With two rumors, using one leaves the label in the page and showing 1. The tribute after
        // it does not take the HUD away, and pause still opens the menu.
        Run.Tap(Run.RumorX, Run.ButtonsY);
        Run.Tap(Run.PayTributeX, Run.ButtonsY);

        Assert.Same(Run.Page, Run.Page.AddRumorLable.container);
        Assert.Equal("1", Run.Page.AddRumorLable.text);
        Run.Tap(Run.PauseX, Run.PauseY);
        Assert.True(Run.Shown("losange_menu"));
    }

    [Fact]
    public void SilkBagWithoutAVideoShowsTheLoadingPanelFor7Seconds()
    {
        Launch(Run.Player(), Run.NewHero(3, 3));
        // With no video loaded, the silk bag shows the ad loading panel, which is gone after seven
        // seconds.
        Run.Tap(Run.SilkbagX, Run.ButtonsY);
        Assert.True(Run.Shown("PanelAdloading(Clone)"));

        Run.Wait(7);
        Assert.False(Run.Shown("PanelAdloading(Clone)"));
    }

    [Fact]
    public void AdRewardAddsAPropToTheStockThenTheSilkBagCoolsDown()
    {
        Player stock = Run.Player();
        stock.PropAddAttackNum = stock.PropInNightAttackNum = stock.RumorNumber = 1;
        Launch(stock, Run.NewHero(3, 3));
        // A video is marked as loaded before the tap, so the silk bag plays it; the close callback
        // with "2" brings up the reward panel.
        GameObject.Find("TapDaqManager").SendMessage("adsOnLoadSuccess");
        Run.Tap(Run.SilkbagX, Run.ButtonsY);
        GameObject.Find("TapDaqManager").SendMessage("adsOnClose", "2");
        Run.Wait(0.1f);
        Player player = UiGame.Instance.player;
        int props = player.PropAddBloodDefenseNum + player.PropAddAttackNum + player.PropInNightAttackNum + player.RumorNumber;
        // Receiving adds exactly one prop to the total of the four counts.
        Run.Click("ReceiveBtn");
        Assert.Equal(props + 1, player.PropAddBloodDefenseNum + player.PropAddAttackNum + player.PropInNightAttackNum + player.RumorNumber);

        // A second tap during the cooldown shows the wait message. After 61 seconds PropTrue is
        // off again.
        Run.Tap(Run.SilkbagX, Run.ButtonsY);
        Assert.Equal("请倒计时结束再点击！", GameObject.Find("text").GetComponent<Text>().text);
        Run.Wait(61);
        Assert.False(UiGame.Instance.PropTrue);
    }

    [Fact]
    public void DragLeavingAHudButtonSwipesTheBoard()
    {
        Launch(Run.Player(), Run.NewHero(3, 3));
        // The touch begins on the prop button, moves 40 up, then 40 left, and ends there. Leaving
        // the button turns it into a 40-point left swipe, and the prop panel never opens.
        Run.Touch(TouchPhase.Began, Run.PropX, Run.ButtonsY);
        Run.Touch(TouchPhase.Moved, Run.PropX, Run.ButtonsY + 40);
        Run.Touch(TouchPhase.Moved, Run.PropX - 40, Run.ButtonsY + 40);
        Run.Touch(TouchPhase.Ended, Run.PropX - 40, Run.ButtonsY + 40);
        Run.Wait(2);

        Assert.Equal(0, Run.Hero.c);
        Assert.False(Run.Shown("PropPanel"));
    }

    [Fact]
    public void PauseMenuListsItsButtonsAndClosesOnItsBackground()
    {
        Launch(Run.Player(), Run.NewHero(3, 3));
        Run.Tap(Run.PauseX, Run.PauseY);
        Assert.False(Run.Page.CanSlide);
        // The last four active buttons are the menu's, in this order.
        Assert.Equal(new[] { "挑战模式", "重新开始", "退出游戏", "新手引导" }, Buttons().GetRange(Buttons().Count - 4, 4));

        // Clicking the menu's own background object closes it and frees both sliding and clicks.
        Run.Click("losange_menu");
        Assert.False(Run.Shown("losange_menu"));
        Assert.True(Run.Page.CanSlide && Run.Page.CanOnClick);
    }

    [Fact]
    public void RestartAndModeButtonsStartANewGameKeepingThePlayTime()
    {
        LaunchFight(Run.Player(), 40, 10, 1);
        // The swipe kills the enemy first, so the test can see the restart clear the kill and the
        // board.
        Swipe(KeyCode.LeftArrow);
        // 重新开始 stands for the current mode: a new upgrade game without the board and the kills.
        Run.Tap(Run.PauseX, Run.PauseY);
        Run.Click("重新开始");
        // Nine seconds cover the restart's transitions. A play time above the two-second swipe
        // shows the duration carries over.
        Run.Wait(9);
        Assert.True(UiGame.Instance.player.Mode);
        Assert.Equal(0, GenericProgressData.Instance.currentGameSession.kills);
        Assert.Single(Array.FindAll(Run.Page._grid.tiles, t => t != null));
        Assert.True(GenericProgressData.Instance.playDuration > 2f);

        Run.Tap(Run.PauseX, Run.PauseY);
        // After the mode button, Mode is false while isUpgradeState is true, and the menu is gone.
        Run.Click("挑战模式");
        Run.Wait(9);
        Assert.False(UiGame.Instance.player.Mode);
        Assert.True(UiGame.Instance.isUpgradeState);
        Assert.False(Run.Shown("losange_menu"));
    }

    [Fact]
    public void AfterCloseOnTheRevivePanelATapOpensItAgain()
    {
        LaunchFight(Run.Player(), 1, 1, 5);
        Swipe(KeyCode.LeftArrow);
        // Close hides the revive panel; a tap on the board opens it again.
        Run.Click("CloseBtn");
        Assert.False(Run.Shown("Resurrections"));

        Run.Tap(0, 0);
        Assert.True(Run.Shown("Resurrections"));
    }

    [Fact]
    public void RestartKeepsTheEndedGamesStatsInANewSession()
    {
        LaunchFight(Run.Player(), 40, 10, 1);
        Swipe(KeyCode.LeftArrow);
        Run.Tap(Run.PauseX, Run.PauseY);
        Run.Click("重新开始");
        Run.Wait(9);

        // The restart moves to session id 1 with no kills, while the global data keeps the ended
        // game's kill.
        Assert.Equal(1, GenericProgressData.Instance.sessionId);
        Assert.Equal(0, GenericProgressData.Instance.currentGameSession.kills);
        Assert.Equal(1, GenericProgressData.Instance.GetGlobalGameSessionData().kills);
    }

    [Fact]
    public void ReviveBringsTheHeroBack()
    {
        LaunchFight(Run.Player(), 1, 1, 5);
        Swipe(KeyCode.LeftArrow);
        // Reviving clears game over and hides the panel, and a hero is back on the board.
        Run.Click("复活");
        Run.Wait(2);

        Assert.False(Run.Page._grid.gameover);
        Assert.NotNull(Run.Hero);
        Assert.False(Run.Shown("Resurrections"));
    }

    [Fact]
    public void TutorialButtonResetsAndShowsTheTutorials()
    {
        Launch(Run.Player(), Run.NewHero(3, 3));
        Run.Tap(Run.PauseX, Run.PauseY);
        // The tutorial button resets the tutorials: the welcome bubble shows, and PickWeapon
        // counts as not shown.
        Run.Click("新手引导");
        Run.Wait(1);

        Assert.True(ContextualPopupManager.Instance.IsABubbleDisplayed());
        Assert.Contains("欢迎您,勇士！", FRenderer.DescribeFrame());
        Assert.False(TutoManager.instance.IsTutoAlreadyShown(TutoType.PickWeapon));
    }

    [Fact]
    public void ChallengeGameOverOffersOnlyTheModes()
    {
        // A challenge player who dies is offered both modes and no revive; Close hides the panel.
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
    public void Button11NightAttacksPastTheChallengeLimit()
    {
        Player player = Run.Player(false);
        // Three props used is the challenge limit (see ChallengeModeAllowsThreePropsAGame), yet
        // button 11 still runs the night attack.
        player.PropNumber = 3;
        player.PropInNightAttackNum = 1;
        Launch(player, Run.NewHero(3, 3));
        GenericProgressData.Instance.currentGameSession.dayCountdown = 0;
        Swipe(KeyCode.LeftArrow);
        Run.Tap(0, 0);
        Run.Wait(1);
        Run.Click("11");

        Assert.True(Run.Page._grid.IsNightAttack);
        Assert.False(Run.Hero.wallsProtection);
    }

    [Fact]
    public void InstructionPanelsHoldTheGameUntilBack()
    {
        Launch(Run.Player(), Run.NewHero(3, 3));
        // Each panel stops sliding while open. BackBtn hides the prop panel at once, and sliding
        // and clicks come back 0.1 s later.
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
    public void SettingsTurnTheSoundOff()
    {
        Launch(Run.Player(), Run.NewHero(3, 3));
        Run.Tap(Run.SetX, Run.SetY);
        Assert.True(Run.Shown("set"));
        // MusicBtn mutes the sound manager; Close hides the settings panel.
        Run.Click("MusicBtn");
        Run.Click("CloseBtn");

        Assert.True(FSoundManager.isMuted);
        Assert.False(Run.Shown("set"));
    }

    [Fact]
    public void RankingListsThePlayersByKills()
    {
        LaunchFight(Run.Player(), 40, 10, 1);
        Swipe(KeyCode.LeftArrow);
        // After one kill, the ranking shows 1 as the best kill count, next to the player's
        // playFabId.
        Run.Tap(Run.RankingX, Run.RankingY);
        Run.Wait(0.1f);

        Assert.Equal("1", GameObject.Find("MaxKillsText").GetComponent<Text>().text);
        Assert.Equal(PlayfabManager.playFabId, GameObject.Find("PlayFabIdText").GetComponent<Text>().text);
    }

    [Fact]
    public void PickUpTutorialShowsAfterTheTurnAndAKeyHidesIt()
    {
        Launch(Run.Player(), Run.NewHero(0, 1), Run.Cell(new DefenseTile(null, 0, 0), 0));
        // Resetting the tutorials and marking GridShow as shown lets the shield pick-up tutorial
        // appear after the turn, with its label in the frame.
        TutoManager.instance.ResetTutos();
        TutoManager.instance.TutoHasBeenShown(TutoType.GridShow);
        Swipe(KeyCode.LeftArrow);
        Assert.Contains("FLabel \"盔甲\"", FRenderer.DescribeFrame());
        Run.Wait(1);

        // A key hides the bubble. Load rereads the saved tutorials, so PickShield counting as
        // shown proves it was saved.
        Run.Key(KeyCode.UpArrow);
        Assert.False(ContextualPopupManager.Instance.IsABubbleDisplayed());
        TutoManager.instance.Load();
        Assert.True(TutoManager.instance.IsTutoAlreadyShown(TutoType.PickShield));
    }

    [Fact]
    public void NightfallTutorialShowsOnceTheLosangeCloses()
    {
        Launch(Run.Player(), Run.NewHero(3, 3));
        TutoManager.instance.ResetTutos();
        TutoManager.instance.TutoHasBeenShown(TutoType.GridShow);
        // After nightfall and the losange tap, the PeaceTime tutorial shows and is recorded.
        GenericProgressData.Instance.currentGameSession.dayCountdown = 0;
        Swipe(KeyCode.LeftArrow);
        Run.Tap(0, 0);
        Run.Wait(1);

        Assert.True(ContextualPopupManager.Instance.IsABubbleDisplayed());
        Assert.True(TutoManager.instance.IsTutoAlreadyShown(TutoType.PeaceTime));
    }

    [Fact]
    public void EveryTurnIsSavedInThePlayerPrefs()
    {
        Launch(Run.Player(), Run.NewHero(3, 3));
        Swipe(KeyCode.LeftArrow);

        // The session is stored as base64 in PlayerPrefs; the int at byte 8 equals the day
        // countdown of 19 after one turn.
        byte[] session = Convert.FromBase64String(PlayerPrefs.GetString("gamesession0.data"));
        Assert.Equal(10, BitConverter.ToInt32(session, 0));
        Assert.Equal(19, BitConverter.ToInt32(session, 8));
        Assert.True(PlayerPrefs.HasKey("generic_progress.data"));
    }

    [Fact]
    public void QuitButtonSavesAndARestartRestoresBoardPlayerAndTutorials()
    {
        Player player = Run.Player(true, 55);
        player.NameText = "小明";
        // An upgrade player with 55 silver and a name. The hero kills the enemy at (0,1) on the
        // swipe, and a level-2 shield waits at (3,0).
        Launch(player, Run.NewHero(0, 0), Run.NewEnemy(0, 1), Run.Cell(new DefenseTile(null, 3, 0), 2));
        Run.Hero.characterData.attack = 40;
        // The kill's silver is saved by the quit alone.
        Swipe(KeyCode.LeftArrow);
        Run.Tap(Run.PauseX, Run.PauseY);
        // The quit button saves and asks the engine to quit.
        Run.Click("退出游戏");
        Assert.True(EngineLoop.quitRequested);

        // Relaunching from the same directory restores the board, the kill, silver of 55 + 1 = 56,
        // the name, and no tutorial bubble.
        Run.Launch(_dir);
        Run.Wait(2);
        Assert.Equal(0, Run.Hero.c);
        Assert.Equal(2, Assert.IsType<DefenseTile>(Run.At(3, 0)).type1);
        Assert.Equal(1, GenericProgressData.Instance.currentGameSession.kills);
        Assert.Equal(56, UiGame.Instance.player.SilverSum);
        Assert.Equal("小明", UiGame.Instance.player.NameText);
        Assert.False(ContextualPopupManager.Instance.IsABubbleDisplayed());
    }

    [Fact]
    public void PlayTimeIsReportedToTheServerEveryFiveMinutes()
    {
        _server = GameServer.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_ROOT", _server.Root);
        Launch(Run.Player(), Run.NewHero(3, 3));
        // 301 seconds of game time pass the five-minute mark. The report goes out on another
        // thread, so the test waits up to 30 real seconds for it.
        Run.Wait(301);
        DateTime end = DateTime.Now.AddSeconds(30);
        while (Received().Length == 0 && DateTime.Now < end)
        {
            System.Threading.Thread.Sleep(10);
        }

        Assert.Equal("/updateEveryDayTask", Assert.Single(Received()));
        // The server's account for this device records 5 minutes played.
        Assert.Equal(5, _server.GetAccount(PlayfabManager.deviceID).minutesPlayed);
    }

    // Rules the jobs rest on.

    [Fact]
    public void SwipeNeedsMoreThan20PointsAndIsRefusedAtTheScreenEdge()
    {
        Launch(Run.Player(), Run.NewHero(3, 3));
        // A 19-point drag is under the threshold. A drag starting at x -178, two points inside the
        // 180 edge of the 360-point screen, is refused. The hero stays at (3,3) and no turn is
        // counted.
        Run.Drag(0, -20, -19, -20);
        Run.Drag(-178, -20, -178, -80);
        Run.Wait(2);

        Assert.Equal(3, Run.Hero.c);
        Assert.Equal(3, Run.Hero.r);
        Assert.Equal(0, GenericProgressData.Instance.currentGameSession.turns);
    }

    [Fact]
    public void SwipeOnAFullBoardThatCannotMoveOnlyShakesItAlongTheSwipe()
    {
        // Weapons and shields in a checkerboard, the hero in the bottom left corner.
        List<GridTile> tiles = new List<GridTile> { Run.NewHero(0, 0) };
        // Tile i goes to row i / 4 and column i % 4 (i = 6 gives (1,2)). (r + c) % 2 alternates
        // attack and defense, so side-by-side tiles always differ in kind.
        for (int i = 1; i < 16; i++)
        {
            int r = i / 4, c = i % 4;
            tiles.Add(Run.Cell((r + c) % 2 == 0 ? new AttackTile(null, r, c) : new DefenseTile(null, r, c), 0));
        }
        Launch(Run.Player(), tiles.ToArray());
        Vector2 position = Run.Page._grid.GetPosition();
        Run.Key(KeyCode.LeftArrow);
        Run.Wait(0.1f);
        // After 0.1 s the grid has moved along x only, the axis of the left swipe. A second later
        // it is back in place and no turn is counted.
        Assert.NotEqual(position.x, Run.Page._grid.x);
        Assert.Equal(position.y, Run.Page._grid.y);
        Run.Wait(1);

        Assert.Equal(position, Run.Page._grid.GetPosition());
        Assert.Equal(0, GenericProgressData.Instance.currentGameSession.turns);
    }

    [Fact]
    public void ChallengeModeAllowsThreePropsAGame()
    {
        Player player = Run.Player(false);
        // Three props are already used in challenge mode, so the baggage tap shows the limit tip
        // and the blood defense count stays at 1.
        player.PropNumber = 3;
        Launch(player, Run.NewHero(3, 3));
        Run.Tap(Run.BaggageX, Run.ButtonsY);

        Assert.True(Run.Shown("PropNumberTips"));
        Assert.Equal(1, UiGame.Instance.player.PropAddBloodDefenseNum);
    }

    [Fact]
    public void DamageFlashFollowsTheIconAndGoesAway()
    {
        Launch(Run.Player(), Run.NewHero(3, 3));
        CharacterStatus status = Run.Hero.character.status;

        status.ShowAttackDamage(1);
        // The flash goes into the additive container and uses the additive shader.
        FSprite flash = (FSprite)Run.Page.additiveShaderContainer.GetChildAt(0);
        Assert.Equal(FShader.AdditiveColor, flash.shader);
        // After the status moves 10 points, one frame brings the flash to the icon's global
        // position. It is removed within 0.6 s.
        status.x += 10f;
        EngineLoop.Step();
        Assert.Equal(Run.Find<FSprite>(status).LocalToGlobal(Vector2.zero), flash.LocalToGlobal(Vector2.zero));
        Run.Wait(0.6f);
        Assert.Equal(0, Run.Page.additiveShaderContainer.GetChildCount());
    }

    // As a tutorial shows it: sized to its text, which is cut to 70% of the screen's width.
    [Fact]
    public void TutorialBubbleSitsAboveItsNodeFollowsItAndStaysOnTheScreenNearTheTop()
    {
        Launch(Run.Player(), Run.NewHero(3, 3));
        FSprite node = new FSprite("holecircle") { x = -50f, y = -100f };
        Futile.stage.AddChild(node);
        ContextualPopupManager.Instance.Show("<style text-scale='1.25'>晚上</style><br/><p>太阳已经落山，这时候敌人不会攻击，可以尽量合并出最好的卡牌来应对白天的攻击！</p>",
            300, node.LocalToGlobal(Vector2.zero), null, node);
        Run.Wait(0.5f);

        // The text is the bubble's last child. Its width stays between 200 and 252 points (70% of
        // 360), and it lays out into four children.
        FSpeechBubble bubble = Run.Find<FSpeechBubble>(Main.instance.popupsContainer);
        FPseudoHtmlText text = (FPseudoHtmlText)bubble.GetChildAt(bubble.GetChildCount() - 1);
        Assert.InRange(text.width, 200f, 360f * 0.7f);
        Assert.Equal(4, text.GetChildCount());
        // The bubble adds 20 points to the text's width and to its height.
        Assert.Equal(text.width + 20f, bubble.width, 3);
        Assert.Equal(text.height + 20f, bubble.height, 3);
        // Above the node: pointer (10) and pointer margin (30) between them.
        Vector2 center = bubble.LocalToGlobal(Vector2.zero);
        // Centered on the node's x. The center y is the node's -100, plus 40, plus half the
        // bubble's height, so the bubble's bottom sits 40 above the node.
        Assert.Equal(-50f, center.x, 3);
        Assert.Equal(-100f + 40f + bubble.height * 0.5f, center.y, 3);
        // Moving the node by (20, 10) moves the bubble by the same amount after one frame. Hide
        // returns true and takes the bubble off the stage.
        node.x += 20f;
        node.y += 10f;
        EngineLoop.Step();
        Assert.Equal(center + new Vector2(20f, 10f), bubble.LocalToGlobal(Vector2.zero));
        Assert.True(ContextualPopupManager.Instance.Hide());
        Assert.False(bubble.isOnStage);

        // Near the top right corner: below the node, its edge on the screen's.
        node.SetPosition(new Vector2(170f, 300f));
        ContextualPopupManager.Instance.Show("<style text-scale='1.25'>Top</style><br/>Near the corner", 300, node.LocalToGlobal(Vector2.zero), null);
        Run.Wait(0.5f);
        bubble = Run.Find<FSpeechBubble>(Main.instance.popupsContainer);
        center = bubble.LocalToGlobal(Vector2.zero);
        // With the node at y 300 the center is 40 plus half the height below it, and x puts the
        // bubble's right edge at 180.
        Assert.Equal(300f - 40f - bubble.height * 0.5f, center.y, 3);
        Assert.Equal(180f - bubble.width * 0.5f, center.x, 3);
    }

    [Fact]
    public void KillingTheTablesLastEnemiesRewardsTheirOwnRow()
    {
        LaunchFight(Run.Player(), 500, 10, 1);
        CharacterTile enemy = CharacterAt(0, 1);
        // Grade 92 killed with an attack of 500 gives 100 + 25 = 125 silver and 25 contribution.
        enemy.InitType(92);
        Swipe(KeyCode.LeftArrow);

        Assert.False(Run.Page._grid.TurnPending());
        Assert.Equal(125, UiGame.Instance.player.SilverSum);
        Assert.Equal(25, UiGame.Instance.player.ContributionSum);
    }

    [Fact]
    public void KillPastTheTablesLastIdTakesTheLastRowsRewards()
    {
        LaunchFight(Run.Player(), 500, 10, 1);
        // Id 94 is past the table, so the reward is the last entry of Main's Silver list added to
        // the starting 100.
        CharacterAt(0, 1).InitType(94);
        Swipe(KeyCode.LeftArrow);

        Assert.False(Run.Page._grid.TurnPending());
        Assert.Equal(100 + Main.instance.Silver[Main.instance.Silver.Count - 1], UiGame.Instance.player.SilverSum);
    }

    [Fact]
    public void EveryCharacterOfTheTableIsDrawnFromTheAtlases()
    {
        Launch(Run.Player(), Run.NewHero(3, 3));
        StringBuilder missing = new StringBuilder();
        // Builds the view of every character id and collects any id whose sprite has no element;
        // that list must stay empty.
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
        // Id 1's first skill is GoodGuy and id 19's is BadGuy.
        Assert.True(Level.Instance.GetCharacter(1).GetCharacterSkills()[0].skill.skill == CharacterDataSkills.GoodGuy);
        Assert.True(Level.Instance.GetCharacter(19).GetCharacterSkills()[0].skill.skill == CharacterDataSkills.BadGuy);
    }

    // Hits 500 ms or more apart show their own labels: one label per fight here.
    [Fact]
    public void DamageLabelsOfFightsTwoSecondsApartDoNotAddUp()
    {
        LaunchFight(Run.Player(), 4, 10, 3);
        // After the first fight, another left key and half a second show the new hit's own -2
        // label, and no summed -5 or -7.
        Swipe(KeyCode.LeftArrow);
        Run.Key(KeyCode.LeftArrow);
        Run.Wait(0.5f);

        Assert.NotNull(Run.Find<FLabel>(Run.Page, l => l.text == "-2"));
        Assert.Null(Run.Find<FLabel>(Run.Page, l => l.text == "-5" || l.text == "-7"));
    }

    [Fact]
    public void TwoEnemiesOfTheLastGradeMergeIntoTheNextOnesPicture()
    {
        // A pair of grade-23 enemies merges into grade 24, drawn with the enemy24 picture.
        Launch(Run.Player(), Run.NewHero(3, 3), Run.NewEnemy(1, 2, 23), Run.NewEnemy(1, 3, 23));
        Swipe(KeyCode.LeftArrow);

        Assert.Equal(24, CharacterAt(1, 0).type1);
        Assert.Equal("enemy24", CharacterAt(1, 0).character.sprite.element.name);
    }

    // The placeholder atlases lack the sleep and fight pictures: the test adds two.
    [Fact]
    public void EnemiesOf69To83ShowTheirSleepAndFightPictures()
    {
        Launch(Run.Player(), Run.NewHero(3, 3));
        // Two blank 128-pixel textures are registered under these names so the sprites can
        // resolve.
        Futile.atlasManager.LoadAtlasFromTexture("enemy69_sleep69", new Texture2D(128, 128));
        Futile.atlasManager.LoadAtlasFromTexture("enemy79_fight79", new Texture2D(128, 128));
        CharacterTile tile = new CharacterTile(Run.Page._grid, 0, 0);
        // Grade 70 asleep takes the enemy69_sleep69 picture, and grade 81 fighting takes
        // enemy79_fight79.
        tile.InitType(70);
        tile.CreateViewHierarchy();
        tile.character.SetSleep(true);
        Assert.Equal("enemy69_sleep69", tile.character.sprite.element.name);

        tile = new CharacterTile(Run.Page._grid, 0, 1);
        tile.InitType(81);
        tile.CreateViewHierarchy();
        tile.character.SetFightElement();
        Assert.Equal("enemy79_fight79", tile.character.sprite.element.name);
    }

    // 吕布 of grade 2 (life 42) takes the grade table's shield of 1.
    [Fact]
    public void EnemyOfGradeTwoKeepsItsShieldFromTheGradeTable()
    {
        Launch(Run.Player(), Run.NewHero(0, 0), Run.NewEnemy(0, 1, 25));
        Run.Hero.characterData.attack = 5;
        CharacterAt(0, 1).characterData.attack = 1;
        // An attack of 5, less the shield of 1, takes the enemy from 42 to 38.
        Swipe(KeyCode.LeftArrow);

        Assert.Equal(38, CharacterAt(0, 1).characterData.remainingLife);
    }

    // An enemy past the table's last id has no name; the turn's save keeps it.
    [Fact]
    public void EnemyPastTheTableIsSavedWithTheTurn()
    {
        Launch(Run.Player(), Run.NewHero(3, 3), Run.NewEnemy(0, 0, 94));
        Swipe(KeyCode.LeftArrow);
        Run.Tap(Run.PauseX, Run.PauseY);
        Run.Click("退出游戏");

        // After quitting, the relaunch still holds the grade-94 enemy at (0,0).
        Run.Launch(_dir);
        Run.Wait(2);
        Assert.Equal(94, CharacterAt(0, 0).type1);
    }

    [Fact]
    public void TwoPlayerStartKeepsTheSavedContributionAndSilver()
    {
        Player player = Run.Player(true, 80);
        player.ContributionSum = 40;
        // Launches with no board and sets playMode to 1 before the eight-second wait. The new game
        // has two characters and keeps the saved 40 contribution and 80 silver.
        _dir = Run.Launch(null, player);
        GenericProgressData.Instance.currentGameSession.playMode = 1;
        Run.Wait(8);

        Assert.Equal(2, Array.FindAll(Run.Page._grid.tiles, t => t is CharacterTile).Length);
        Assert.Equal(40, UiGame.Instance.player.ContributionSum);
        Assert.Equal(80, UiGame.Instance.player.SilverSum);
    }
}
