using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    using Assert = Xunit.Assert;

    // The game's Futile nodes on the Futile stand-in: buttons taking the host's touches (pixels
    // turned into stage points), containers laying out and following nodes through rotated and
    // scaled parents, and delayed calls on the game clock.
    public class FutileTests
    {
        // The screen and resolution levels Main.Start gives Futile: 720x1280 pixels lands on the
        // 1280 level (displayScale 2), so the stage is 360x640 points with (0,0) at the centre.
        static void StartFutile()
        {
            EngineLoop.Reset();
            Screen.SetResolution(720, 1280, false);
            Futile futile = new GameObject("obj").AddComponent<Futile>();
            FutileParams fparams = new FutileParams(true, true, true, true);
            fparams.AddResolutionLevel(480f, 1f, 1f, "_Scale1");
            fparams.AddResolutionLevel(960f, 2f, 2f, "_Scale2");
            fparams.AddResolutionLevel(1024f, 2f, 2f, "_Scale2");
            fparams.AddResolutionLevel(1280f, 2f, 2f, "_Scale2");
            fparams.AddResolutionLevel(2048f, 3.3f, 2f, "_Scale2");
            fparams.shouldLerpToNearestResolutionLevel = true;
            fparams.origin = new Vector2(0.5f, 0.5f);
            futile.Init(fparams);
        }

        // One frame with finger 0 at the given stage point, sent as the host does, in pixels.
        static void Touch(TouchPhase phase, float x, float y)
        {
            Input.SimulateTouch(0, new Vector2((x + 180f) * 2f, (y + 320f) * 2f), phase);
            EngineLoop.Step();
        }

        static void Tap(float x, float y)
        {
            Touch(TouchPhase.Began, x, y);
            Touch(TouchPhase.Ended, x, y);
        }

        static void AssertNear(Vector2 expected, Vector2 actual)
        {
            Assert.Equal(expected.x, actual.x, 3);
            Assert.Equal(expected.y, actual.y, 3);
        }

        [Fact]
        public void EmptyButtonHitRectFollowsItsScaledContainer()
        {
            StartFutile();
            FContainer panel = new FContainer { x = 50f, y = -30f, scale = 2f };
            FEmptyButton button = new FEmptyButton(100f, 40f, null);
            panel.AddChild(button);
            Futile.stage.AddChild(panel);
            List<string> signals = new List<string>();
            button.SignalPress += b => signals.Add("press");
            button.SignalRelease += b => signals.Add("release");
            button.SignalReleaseOutside += b => signals.Add("outside");

            // The button spans x -50..150 and y -70..10 on the stage.
            Tap(145f, 5f);
            Assert.Equal(new[] { "press", "release" }, signals);

            signals.Clear();
            Tap(155f, 5f);
            Assert.Empty(signals);

            // The release still counts 10 local units (20 points) beyond the rect, not further.
            Touch(TouchPhase.Began, 0f, 0f);
            Touch(TouchPhase.Ended, 0f, 25f);
            Touch(TouchPhase.Began, 0f, 0f);
            Touch(TouchPhase.Ended, 0f, 40f);
            Assert.Equal(new[] { "press", "release", "press", "outside" }, signals);

            // A finger that slides out lets the button go: the end brings no signal.
            signals.Clear();
            Touch(TouchPhase.Began, 0f, 0f);
            Touch(TouchPhase.Moved, 0f, 60f);
            Touch(TouchPhase.Ended, 0f, 0f);
            Assert.Equal(new[] { "press" }, signals);
        }

        [Fact]
        public void TouchGoesToTheTopMostVisibleButtonOnStage()
        {
            StartFutile();
            List<string> taps = new List<string>();
            FEmptyButton screenButton = new FEmptyButton(360f, 640f, null);
            FEmptyButton smallButton = new FEmptyButton(50f, 50f, null);
            screenButton.SignalRelease += b => taps.Add("screen");
            smallButton.SignalRelease += b => taps.Add("small");
            Futile.stage.AddChild(screenButton);
            Futile.stage.AddChild(smallButton);

            Tap(10f, 10f);
            Tap(100f, 100f);
            Assert.Equal(new[] { "small", "screen" }, taps);

            taps.Clear();
            smallButton.isVisible = false;
            Tap(10f, 10f);
            smallButton.isVisible = true;
            smallButton.MoveToBack();
            Tap(10f, 10f);
            smallButton.MoveToFront();
            Tap(10f, 10f);
            Assert.Equal(new[] { "screen", "screen", "small" }, taps);

            // Off the stage a button takes no touches; back on it does again.
            taps.Clear();
            smallButton.RemoveFromContainer();
            Tap(10f, 10f);
            Futile.stage.AddChild(smallButton);
            Tap(10f, 10f);
            Assert.Equal(new[] { "screen", "small" }, taps);
        }

        [Fact]
        public void EmptyButtonLongPressFiresAfterOneSecondOfGameTime()
        {
            StartFutile();
            FEmptyButton button = new FEmptyButton(100f, 100f, null);
            Futile.stage.AddChild(button);
            List<string> signals = new List<string>();
            button.SignalLongPress += b => signals.Add("long");
            button.SignalRelease += b => signals.Add("release");
            button.SignalReleaseOutside += b => signals.Add("outside");

            Touch(TouchPhase.Began, 0f, 0f);
            EngineLoop.Run(0.9f);
            Assert.Empty(signals);
            EngineLoop.Run(0.2f);
            Touch(TouchPhase.Ended, 0f, 0f);
            Assert.Equal(new[] { "outside", "long" }, signals);

            // A tap ends the timer: nothing fires later.
            signals.Clear();
            Tap(0f, 0f);
            EngineLoop.Run(2f);
            Assert.Equal(new[] { "release" }, signals);
        }

        [Fact]
        public void SliceContainerWrapsItsContentWithMargins()
        {
            StartFutile();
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
            AssertNear(new Vector2(10f, 5f), content.GetPosition());
        }

        [Fact]
        public void FollowerKeepsToANodeInARotatedScaledContainer()
        {
            StartFutile();
            FContainer board = new FContainer { x = 100f, rotation = 90f, scale = 2f };
            FSprite followed = new FSprite("Futile_White") { x = 10f };
            board.AddChild(followed);
            FContainer hud = new FContainer { x = -50f, y = 20f, scale = 0.5f };
            FSprite follower = new FSprite("Futile_White");
            hud.AddChild(follower);
            Futile.stage.AddChild(board);
            Futile.stage.AddChild(hud);

            new FollowUtil().Follow(follower, followed);
            // A quarter turn clockwise takes the 20 points along x to 20 points down.
            AssertNear(new Vector2(100f, -20f), follower.LocalToGlobal(Vector2.zero));
            AssertNear(new Vector2(300f, -80f), follower.GetPosition());

            followed.x = 20f;
            EngineLoop.Step();
            AssertNear(new Vector2(100f, -40f), follower.LocalToGlobal(Vector2.zero));

            FollowUtil.Cancel(follower);
            followed.x = 0f;
            EngineLoop.Step();
            AssertNear(new Vector2(100f, -40f), follower.LocalToGlobal(Vector2.zero));
        }

        [Fact]
        public void DelayedActionFiresOnceAFullDelayAfterTheLastRequest()
        {
            StartFutile();
            List<object> calls = new List<object>();
            DelayedActionAbsord action = new DelayedActionAbsord(o => calls.Add(o), "saved", 0.5f);

            action.Request();
            EngineLoop.Run(0.3f);
            action.Request();
            EngineLoop.Run(0.4f);
            Assert.Empty(calls);
            EngineLoop.Run(0.15f);
            Assert.Equal(new object[] { "saved" }, calls);
            EngineLoop.Run(1f);
            Assert.Single(calls);

            action.Request(0.1f);
            EngineLoop.Run(0.12f);
            Assert.Equal(2, calls.Count);
        }
    }
}
