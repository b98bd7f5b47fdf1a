namespace Game.Tests;

using System.Collections.Generic;
using UnityEngine;
using Xunit;

using Assert = Xunit.Assert;

// The game's own Futile nodes on the stage of the game launched as the host launches it (Run):
// 720x1280 pixels, a stage of 360x640 points with (0,0) at the centre.
public class FutileTests : System.IDisposable
{
    private string _dir;

    public FutileTests()
    {
        _dir = Run.LaunchBoard(Run.Player(), Run.NewHero(3, 3));
    }

    public void Dispose()
    {
        Run.End(_dir);
    }

    // The title's screen button (PageTitle) is an FEmptyButton: its hit rect is in its own units.
    [Fact]
    public void EmptyButtonHitRectFollowsItsScaledContainer()
    {
        FContainer panel = new FContainer { x = 50f, y = -30f, scale = 2f };
        FEmptyButton button = new FEmptyButton(100f, 40f, null);
        panel.AddChild(button);
        Futile.stage.AddChild(panel);
        List<string> signals = new List<string>();
        button.SignalPress += b => signals.Add("press");
        button.SignalRelease += b => signals.Add("release");
        button.SignalReleaseOutside += b => signals.Add("outside");

        // The button spans x -50..150 and y -70..10 on the stage.
        Run.Tap(145f, 5f);
        Assert.Equal(new[] { "press", "release" }, signals);

        signals.Clear();
        Run.Tap(155f, 5f);
        Assert.Empty(signals);

        // The release still counts 10 local units (20 points) beyond the rect, not further.
        Run.Touch(TouchPhase.Began, 0f, 0f);
        Run.Touch(TouchPhase.Ended, 0f, 25f);
        Run.Touch(TouchPhase.Began, 0f, 0f);
        Run.Touch(TouchPhase.Ended, 0f, 40f);
        Assert.Equal(new[] { "press", "release", "press", "outside" }, signals);

        // A finger that slides out lets the button go: the end brings no signal.
        signals.Clear();
        Run.Touch(TouchPhase.Began, 0f, 0f);
        Run.Touch(TouchPhase.Moved, 0f, 60f);
        Run.Touch(TouchPhase.Ended, 0f, 0f);
        Assert.Equal(new[] { "press" }, signals);
    }

    // As the stats page frames its blocks.
    [Fact]
    public void SliceContainerWrapsItsContentWithMargins()
    {
        FSizedContainer content = new FSizedContainer(new FSprite("Futile_White") { scaleX = 5f, scaleY = 2f });
        FSliceContainer panel = new FSliceContainer(content, "Futile_White", 10f);
        FSliceSprite background = panel.GetChildAt(0) as FSliceSprite;

        Assert.Equal(100f, panel.width);
        Assert.Equal(52f, panel.height);
        // 52 is under two 32-point corners: the background is drawn 64 high and scaled down.
        Assert.Equal(64f, background.height, 3);
        Assert.Equal(100f, background.textureRect.width * background.scaleX, 3);
        Assert.Equal(52f, background.textureRect.height * background.scaleY, 3);
        Assert.Same(content, panel.GetChildAt(1));

        panel.marginLeft = 30f;
        panel.marginTop = 0f;
        Assert.Equal(120f, panel.width);
        Assert.Equal(42f, panel.height);
        Assert.Equal(new Vector2(10f, 5f), content.GetPosition());
    }

    // The title's logo plays its animation once (PageTitle); a resume after the end neither throws
    // nor leaves the last frame.
    [Fact]
    public void AnimationResumedAfterItsEndStaysOnItsLastFrame()
    {
        FAnimatableSprite logo = new FAnimatableSprite("Anim-logo_0024_Image-12", "Animations/title");
        Futile.stage.AddChild(logo);
        logo.RunAnimation("idle", false);
        Run.Wait(0.5f);

        logo.ResumeAnimation();
        string log = Run.Log(() => Run.Wait(0.5f));

        Assert.DoesNotContain("ArgumentOutOfRangeException", log);
        Assert.Equal("Anim-logo_0024_Image-12", logo.element.name);
    }

    // The board's kill count (GridBg) is an icon and a label: a hidden icon leaves the screen too.
    [Fact]
    public void IconAndLabelHidesItsIcon()
    {
        FIconAndLabel kills = Run.Find<FIconAndLabel>(Futile.stage);
        Assert.Contains("FSprite \"holecircle\"", FRenderer.DescribeFrame());

        kills.ShowIcon(false);
        Assert.DoesNotContain("FSprite \"holecircle\"", FRenderer.DescribeFrame());

        kills.ShowIcon(true);
        Assert.Contains("FSprite \"holecircle\"", FRenderer.DescribeFrame());
    }

    // A counter set at once while a timed count is still running keeps the value set.
    [Fact]
    public void LabelCounterSetAtOnceStopsTheRunningCount()
    {
        FLabelCounter counter = new FLabelCounter("helvetica48", Config.textParams, 40);
        Futile.stage.AddChild(counter);

        counter.GoTo(100, 1f);
        Run.Wait(0.2f);
        counter.GoTo(5, 0f);
        Run.Wait(1.5f);
        Assert.Equal(5, counter.valInt);

        counter.GoTo(10f, 1f);
        Run.Wait(0.2f);
        counter.GoTo(0.5f, 0f);
        Run.Wait(1.5f);
        Assert.Equal(0.5f, counter.valFloat);
    }

    // Dizzy stars (FxGameUtils.CharacterDizzy) started again while fading out run once and stop
    // turning at the end of the new run.
    [Fact]
    public void DizzyStarsStartedAgainWhileFadingOutStopAtTheEnd()
    {
        DizzyStars stars = new DizzyStars(6);
        Futile.stage.AddChild(stars);
        stars.Start(250f, 0.8f, 0.15f, false);
        FSprite star = stars.GetChildAt(0) as FSprite;
        Run.Wait(0.85f);

        stars.Start(250f, 0.8f, 0.15f, false);
        Run.Wait(0.5f);
        Assert.Equal(1f, stars.alpha);
        Run.Wait(1f);
        float x = star.x;
        Run.Wait(0.2f);

        Assert.Equal(0f, stars.alpha);
        Assert.Equal(x, star.x);
    }
}
