using UnityEngine;
using Xunit;

namespace Game.Tests
{
    using Assert = Xunit.Assert;

    // The game's tweens on the GoKit stand-in, ticked by the engine's frames: the dizzy stars that
    // FxGameUtils.CharacterDizzy puts over a stunned character.
    public class GoKitTests
    {
        // Futile started as Main starts it, with the tween rule Main sets, and an atlas holding the
        // star element.
        static FContainer StartPage()
        {
            EngineLoop.Reset();
            Screen.SetResolution(720, 1280, false);
            FutileParams fparams = new FutileParams(true, true, true, true);
            fparams.AddResolutionLevel(1280f, 2f, 2f, "_Scale2");
            fparams.origin = new Vector2(0.5f, 0.5f);
            new GameObject("obj").AddComponent<Futile>().Init(fparams);
            Go.defaultEaseType = GoEaseType.Linear;
            Go.duplicatePropertyRule = GoDuplicatePropertyRuleType.RemoveRunningProperty;
            Resources.RegisterPrefab("Atlases/Stars", new TextAsset("pstar 20 20"));
            Futile.atlasManager.LoadAtlas("Atlases/Stars");
            FContainer page = new FContainer();
            Futile.stage.AddChild(page);
            return page;
        }

        // As CharacterDizzy starts them: 0.8 s over the node, fading in and out in 0.15 s, then
        // removed.
        static DizzyStars Dizzy(FContainer page, FNode node)
        {
            DizzyStars stars = new DizzyStars(6);
            page.AddChild(stars);
            stars.Start(250f, 0.8f, 0.15f, true, node, new Vector2(0f, 40f));
            return stars;
        }

        [Fact]
        public void DizzyStarsFadeInSwingOverTheNodeThenLeave()
        {
            FContainer page = StartPage();
            FSprite hero = new FSprite("pstar") { x = 30f, y = -50f };
            page.AddChild(hero);
            DizzyStars stars = Dizzy(page, hero);

            EngineLoop.Run(0.2f);
            Assert.Equal(1f, stars.alpha);
            Assert.Equal(new Vector2(30f, -10f), stars.GetPosition());
            // The swing around the start angle, 45 degrees at most, dies down over the 0.8 s.
            Assert.InRange(Mathf.Abs(stars.rotation), 5f, 45f);

            EngineLoop.Run(0.5f);
            Assert.Same(page, stars.container);
            Assert.InRange(Mathf.Abs(stars.rotation), 0f, 15f);

            EngineLoop.Run(0.3f);
            Assert.Null(stars.container);
            Assert.Equal(0f, stars.alpha);
            Assert.Equal(0f, stars.rotation);
        }

        [Fact]
        public void DizzyStarsStartedAgainWhileFadingOutStay()
        {
            FContainer page = StartPage();
            DizzyStars stars = Dizzy(page, null);
            EngineLoop.Run(0.85f);
            Assert.InRange(stars.alpha, 0.01f, 0.99f);

            // The fade-out is destroyed: its removal never comes, the new fade-in takes over.
            stars.Start(250f, 0.8f, 0.15f, true);
            EngineLoop.Run(0.2f);
            Assert.Same(page, stars.container);
            Assert.Equal(1f, stars.alpha);
        }
    }
}
