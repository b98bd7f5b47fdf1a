/*
 * Holds visual test routines that each build one effect, sprite or widget and add it either to
 * this container or to the current page. Some start tweens or animations right away. Only
 * TestBlood and TestParticles use the position given to the constructor.
 */
using System;
using UnityEngine;

public class ClickContainerTest : FContainer
{
	protected FDrawingSprite _draw;

	protected Vector2 pos;

	public ClickContainerTest(Vector2 p)
	{
		pos = p;
	}

	protected void TestBlood()
	{
		// A throwaway tile with no grid and -1 indexes only carries the start position for the
		// attack path.
		GridTile tile = new GridTile(null, -1, -1);
		tile.SetPosition(pos);
		Vector2 direction = RandomUtils.RandomDirection();
		Main.instance.currentPage.AddChild(new AttackPath(AttackPath.Line(tile, direction * 60f), 2, AttackMotionStreakType.BloodParticles, null, null, 1f, direction));
	}

	public void TestDynamicSky()
	{
		DynamicSky dynamicSky = new DynamicSky("Futile_White");
		dynamicSky.scale = 20f;
		dynamicSky.dayProgress = 0f;
		AddChild(dynamicSky);
		// The tween goes to an absolute dayProgress of 10 over 100 seconds at a linear rate.
		GoTweenConfig goTweenConfig = new GoTweenConfig().floatProp("dayProgress", 10f, false);
		goTweenConfig.setEaseType(GoEaseType.Linear);
		Go.to(dynamicSky, 100f, goTweenConfig);
	}

	public void TestFBicolorSprite()
	{
		FBicolorSprite fBicolorSprite = new FBicolorSprite("Futile_White");
		fBicolorSprite.bottomColor = RandomUtils.RandomColor();
		fBicolorSprite.topColor = RandomUtils.RandomColor();
		// The gradient runs from transparent at the bottom to 75% opacity at the top.
		fBicolorSprite.bottomAlpha = 0f;
		fBicolorSprite.topAlpha = 0.75f;
		fBicolorSprite.x = -100f;
		fBicolorSprite.scale = 4f;
		AddChild(fBicolorSprite);
		GoTweenConfig goTweenConfig = new GoTweenConfig().floatProp("alpha", 0.5f, false);
		Go.to(fBicolorSprite, 5f, goTweenConfig);
	}

	public void TestFDrawingSprite()
	{
		_draw = new FDrawingSprite("Futile_White");
		AddChild(_draw);
		_draw.SetLineThickness(10f);
		Color color = RandomUtils.RandomColor();
		color.a = 0.5f;
		_draw.SetLineColor(color);
		_draw.SetLineJointStyle(FTDrawingJointStyle.BEVEL);
		// Pushes three borders, one of them top-only, before any strokes are drawn.
		_draw.PushBorder(5f, new Color(1f, 0f, 0f, 1f));
		_draw.PushTopBorder(5f, new Color(1f, 1f, 0f, 1f));
		_draw.PushBorder(3f, new Color(0f, 0f, 1f, 1f));
		// Draws five random paths, each a move plus three line segments within about ±100 units,
		// flushed separately.
		for (int i = 0; i < 5; i++)
		{
			_draw.MoveTo(RXRandom.Range(-100, 100), RXRandom.Range(-100, 100));
			_draw.LineTo(RXRandom.Range(-100, 100), RXRandom.Range(-100, 100));
			_draw.LineTo(RXRandom.Range(-100, 100), RXRandom.Range(-100, 100));
			_draw.LineTo(RXRandom.Range(-100, 100), RXRandom.Range(-100, 100));
			_draw.Flush();
		}
	}

	public void TestFLeftToRightSplitSprite()
	{
		FLeftToRightSplitSprite fLeftToRightSplitSprite = new FLeftToRightSplitSprite("coeur");
		fLeftToRightSplitSprite.splitRatio = RXRandom.Float();
		fLeftToRightSplitSprite.bottomColor = Color.white;
		fLeftToRightSplitSprite.topColor = Color.gray;
		fLeftToRightSplitSprite.scale = 2f;
		AddChild(fLeftToRightSplitSprite);
		FLabel fLabel = new FLabel("helvetica48", "splitRatio=\n" + fLeftToRightSplitSprite.splitRatio);
		AddChild(fLabel);
		// Sets the label's y to the sprite's scaled bottom edge: y minus half the texture height
		// times scaleY.
		fLabel.y = fLeftToRightSplitSprite.y - fLeftToRightSplitSprite.textureRect.height * 0.5f * fLeftToRightSplitSprite.scaleY;
	}

	public void TestFLivesBar()
	{
		// A bar for 3 lives starts at 1.5 and then plays a life-lost animation.
		FLivesBar fLivesBar = new FLivesBar(3)
		{
			remainingLives = 1.5f
		};
		AddChild(fLivesBar);
		fLivesBar.scale = 1f;
		fLivesBar.StartOneLifeLostAnimation(1, 1.5f);
	}

	public void TestFMatchSprite()
	{
		FSprite fSprite = new FSprite("Futile_White");
		fSprite.scale = 100f;
		AddChild(fSprite);
		// Each of the eight flags is a roughly even random choice. The second sprite sits 64 units
		// higher at half alpha, over a white square scaled by 100.
		FMatchSprite fMatchSprite = new FMatchSprite("verre_bg", 64f, RXRandom.Range(0, 100) < 50, RXRandom.Range(0, 100) < 50, RXRandom.Range(0, 100) < 50, RXRandom.Range(0, 100) < 50, RXRandom.Range(0, 100) < 50, RXRandom.Range(0, 100) < 50, RXRandom.Range(0, 100) < 50, RXRandom.Range(0, 100) < 50);
		fMatchSprite.x = 0f;
		fMatchSprite.y = 0f;
		AddChild(fMatchSprite);
		fMatchSprite = new FMatchSprite("verre_bg", 64f, RXRandom.Range(0, 100) < 50, RXRandom.Range(0, 100) < 50, RXRandom.Range(0, 100) < 50, RXRandom.Range(0, 100) < 50, RXRandom.Range(0, 100) < 50, RXRandom.Range(0, 100) < 50, RXRandom.Range(0, 100) < 50, RXRandom.Range(0, 100) < 50);
		fMatchSprite.x = 0f;
		fMatchSprite.y = 64f;
		AddChild(fMatchSprite);
		fMatchSprite.alpha = 0.5f;
	}

	protected void TestFractal()
	{
		FractalElement fractalElement = new FractalElement(60f, true, 4);
		Color color = RandomUtils.RandomColor();
		color.a = RXRandom.Range(0.5f, 1f);
		fractalElement.SetColor(color);
		AddChild(fractalElement);
	}

	public void TestFSplitSprite()
	{
		FSplitSprite fSplitSprite = new FSplitSprite("coeur");
		fSplitSprite.splitRatio = RXRandom.Float();
		fSplitSprite.bottomColor = Color.white;
		fSplitSprite.topColor = Color.gray;
		fSplitSprite.scale = 2f;
		AddChild(fSplitSprite);
		FLabel fLabel = new FLabel("helvetica48", "splitRatio=\n" + fSplitSprite.splitRatio);
		AddChild(fLabel);
		fLabel.y = fSplitSprite.y - fSplitSprite.textureRect.height * 0.5f * fSplitSprite.scaleY;
	}

	protected void TestParticles()
	{
		FParticleSystem particles = Main.instance.particles;
		Color a = new Color(0.15f, 0.15f, 0.15f, 0f);
		Color endColor = new Color(0.3f, 0.3f, 0.3f, 1f);
		// Emits 50 particles at pos, half from an orange base and half from a red-orange one, each
		// fading toward opaque grey.
		for (int i = 0; i < 50; i++)
		{
			FParticleDefinition fParticleDefinition = new FParticleDefinition("soleil_aura");
			if (RXRandom.Float() < 0.5f)
			{
				fParticleDefinition.startColor = RandomUtils.RandomColor(new Color(1f, 0.8f, 0.3f), a);
			}
			else
			{
				fParticleDefinition.startColor = RandomUtils.RandomColor(new Color(1f, 0.3f, 0.1f), a);
			}
			fParticleDefinition.endColor = endColor;
			fParticleDefinition.speedX = RXRandom.Range(-50f, 50f);
			fParticleDefinition.speedY = RXRandom.Range(-5f, 100f);
			fParticleDefinition.startRotation = RXRandom.Range(-180, 180);
			fParticleDefinition.endRotation = RXRandom.Range(-180, 180);
			fParticleDefinition.lifetime = RXRandom.Range(0.5f, 2f);
			// The start scale ends up between 0.6 and 2 and shrinks to zero with an exponential
			// ease-in over 0.5 to 2 seconds.
			fParticleDefinition.startScale = RXRandom.Range(1.5f, 5f) * 0.4f;
			fParticleDefinition.endScale = 0f;
			fParticleDefinition.scaleEaseFunction = GoEaseExponential.EaseIn;
			fParticleDefinition.x = pos.x;
			fParticleDefinition.y = pos.y;
			particles.AddParticle(fParticleDefinition);
		}
	}

	protected void TestRainbowFx()
	{
		Main.instance.currentPage.AddChild(new RainBowFx(0.25f, 0.5f, false));
	}
}
