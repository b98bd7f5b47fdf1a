/*
 * Emits bursts of particles for hits, dust, fire, poison, coins, stars and rock debris. Each
 * method loops count times and builds one FParticleDefinition per pass, with texture, colours,
 * speed, rotation, lifetime and scale drawn from RXRandom ranges and an offset from pos. Each
 * definition is handed to the current page of Main.instance, and Coins alone uses the page's
 * gravity variant of the add call. A count of zero or less emits nothing, and the shorter
 * overloads fill in defaults and call the full ones.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;
using Newtonsoft.Json;

public class FxParticles
{
    /// <summary>
    /// These colour fields are public and not readonly, so assigning one changes the defaults for
    /// every later call.
    /// </summary>
    public static Color COLOR_ZERO = new Color(0f, 0f, 0f, 0f);
    public static Color defaultCoinsVariance = new Color(0.15f, 0.15f, 0.25f, 0f);
    public static Color defaultPoisonColor = new Color(0.3f, 0.9f, 0.5f, 1f);
    public static Color defaultPoisonVariance = new Color(0.15f, 0.15f, 0.25f, 0f);

    public static void Blood(Vector2 pos, int count = 10, float posVariance = 0f, float scaleRatio = 1f, float speedRatio = 1f)
    {
        // Particles start at a colour RandomUtils.RandomColor derives from end and start, and fade
        // to fully transparent white.
        Color start = new Color(0.5f, 0.5f, 0.5f, 0f);
        Color end = new Color(1f, 1f, 1f, 0.2f);
        Color endColor = new Color(1f, 1f, 1f, 0f);
        for (int i = 0; i < count; i++)
        {
            // Speeds span ±20 times speedRatio, lifetime runs 0.125 to 0.5 s, and start scale runs
            // 0.15 to 0.5 times scaleRatio, shrinking to 0. E.g. a Range result of 2 gives a start
            // scale of 0.2.
            FParticleDefinition def = new FParticleDefinition("psmoke0")
            {
                startColor = RandomUtils.RandomColor(end, start),
                endColor = endColor,
                speedX = RXRandom.Range(-50f, 50f) * 0.4f * speedRatio,
                speedY = RXRandom.Range(-50f, 50f) * 0.4f * speedRatio,
                startRotation = RXRandom.Range(-180, 180),
                endRotation = RXRandom.Range(-180, 180),
                lifetime = RXRandom.Range(0.5f, 2f) * 0.25f,
                startScale = RXRandom.Range(1.5f, 5f) * 0.1f * scaleRatio,
                endScale = 0f
            };
            {
                // Exponential ease-in keeps the particle near full size early and shrinks it late.
                def.scaleEaseFunction = GoEaseExponential.EaseIn;
                // With the default posVariance of 0, every particle starts exactly at pos.
                def.x = pos.x + RXRandom.Range(-posVariance, posVariance);
                def.y = pos.y + (RXRandom.Range(-posVariance, posVariance));
            }
            Main.instance.currentPage.ParticleAdd(def);
        }
    }

    public static void Coins(Vector2 pos, int count, float xPosVariance, float yPosVariance, Color end, float scaleRatio = 1f)
    {
        Color coinsVariance = defaultCoinsVariance;
        for (int i = 0; i < count; i++)
        {
            // Coins keep one rotation and one scale for their whole life; only colour and position
            // change.
            FParticleDefinition def = new FParticleDefinition("particle_gold")
            {
                startColor = RandomUtils.RandomColor(end, coinsVariance),
                endColor = end
            };
            // endColor holds a copy of end, so zeroing its alpha fades each coin out without
            // touching the caller's colour.
            def.endColor.a = 0f;
            // Speeds span ±90 on both axes, lifetime runs 0.25 to 1 s, and scale runs 0.3 to 1.0
            // times scaleRatio.
            def.speedX = RXRandom.Range(-50f, 50f) * 1.8f;
            def.speedY = RXRandom.Range(-50f, 50f) * 1.8f;
            def.startRotation = RXRandom.Range(-180, 180);
            def.endRotation = def.startRotation;
            def.lifetime = RXRandom.Range(0.5f, 2f) * 0.5f;
            def.startScale = RXRandom.Range(1.5f, 5f) * 0.2f * scaleRatio;
            def.endScale = def.startScale;
            def.x = pos.x + RXRandom.Range(-xPosVariance, xPosVariance);
            def.y = pos.y + RXRandom.Range(-yPosVariance, yPosVariance);
            Main.instance.currentPage.ParticleGravtyAdd(def);
        }
    }

    public static void Dust(Vector2 pos, int count = 10, float posVariance = 10f, float scaleRatio = 1f)
    {
        Color start = new Color(0.1f, 0.1f, 0.1f, 0f);
        Color end = new Color(1f, 1f, 1f, 0.5f);
        Color endColor = new Color(1f, 1f, 1f, 0f);
        for (int i = 0; i < count; i++)
        {
            // A vertical speed of −20 to 60 biases the puff upward. Start and end scale are drawn
            // separately, each 0.3 to 1.0 times scaleRatio, so a particle may grow or shrink.
            FParticleDefinition def = new FParticleDefinition("pmeteor")
            {
                startColor = RandomUtils.RandomColor(end, start),
                endColor = endColor,
                speedX = RXRandom.Range(-50f, 50f) * 1f,
                speedY = RXRandom.Range(-20f, 60f) * 1f,
                startRotation = RXRandom.Range(-180, 180),
                endRotation = RXRandom.Range(-180, 180),
                lifetime = RXRandom.Range(0.5f, 2f) * 0.5f,
                startScale = RXRandom.Range(1.5f, 5f) * 0.2f * scaleRatio,
                endScale = RXRandom.Range(1.5f, 5f) * 0.2f * scaleRatio
            };
            {
                def.scaleEaseFunction = GoEaseExponential.EaseIn;
                def.x = pos.x + RXRandom.Range(-posVariance, posVariance);
                def.y = pos.y + (RXRandom.Range(-posVariance, posVariance));
            }
            Main.instance.currentPage.ParticleAdd(def);
        }
    }

    public static void DustImpact(Vector2 pos, Vector2 dir, int count = 10, float posVariance = 0f, float scaleRatio = 1f)
    {
        Color start = new Color(0.5f, 0.5f, 0.5f, 0f);
        Color end = new Color(1f, 1f, 1f, 0.2f);
        Color endColor = new Color(1f, 1f, 1f, 0f);
        for (int i = 0; i < count; i++)
        {
            // dir adds a 50-unit push: dir (1, 0) gives speedX 0 to 100 and speedY −10 to 50.
            // Scales run 0.1125 to 0.375 times scaleRatio.
            FParticleDefinition def = new FParticleDefinition("psmoke0")
            {
                startColor = RandomUtils.RandomColor(end, start),
                endColor = endColor,
                speedX = RXRandom.Range(-50f, 50f) * 1f + dir.x * 50f,
                speedY = RXRandom.Range(-10f, 50f) * 1f + dir.y * 50f,
                startRotation = RXRandom.Range(-180, 180),
                endRotation = RXRandom.Range(-180, 180),
                lifetime = RXRandom.Range(0.5f, 2f) * 0.5f,
                startScale = RXRandom.Range(1.5f, 5f) * 0.075f * scaleRatio,
                endScale = RXRandom.Range(1.5f, 5f) * 0.075f * scaleRatio
            };
            {
                def.scaleEaseFunction = GoEaseExponential.EaseIn;
                def.x = pos.x + RXRandom.Range(-posVariance, posVariance);
                def.y = pos.y + (RXRandom.Range(-posVariance, posVariance));
            }
            Main.instance.currentPage.ParticleAdd(def);
        }
    }

    public static void Fire(Vector2 pos, int count = 10, float posVariance = 0f, float scaleRatio = 1f)
    {
        Color start = new Color(0.15f, 0.15f, 0.05f, 0f);
        Color end = new Color(0.6f, 0.6f, 0.3f, 1f);
        for (int i = 0; i < count; i++)
        {
            FParticleDefinition def = new FParticleDefinition("soleil_aura");
            // Half the particles get a yellow base and half an orange one before RandomColor
            // varies it with start.
            if (RXRandom.Float() < 0.5f)
            {
                def.startColor = RandomUtils.RandomColor(new Color(1f, 0.8f, 0.05f), start);
            }
            else
            {
                def.startColor = RandomUtils.RandomColor(new Color(1f, 0.3f, 0.05f), start);
            }
            // The end colour is opaque, so flames shift colour rather than fade; the shrink to
            // scale 0 hides them instead.
            def.endColor = end;
            def.speedX = RXRandom.Range(-50f, 50f);
            // Vertical speed runs −5 to 100, biased upward, and lifetime runs 0.5 to 2 s.
            def.speedY = RXRandom.Range(-5f, 100f);
            def.startRotation = 0f;
            def.endRotation = def.startRotation;
            def.lifetime = RXRandom.Range(0.5f, 2f);
            def.startScale = RXRandom.Range(1.5f, 5f) * 0.35f * scaleRatio;
            def.endScale = 0f;
            // Ease-out makes the shrink fast at first and slow near the end.
            def.scaleEaseFunction = GoEaseExponential.EaseOut;
            def.x = pos.x + RXRandom.Range(-posVariance, posVariance);
            def.y = pos.y + (RXRandom.Range(-posVariance, posVariance));
            Main.instance.currentPage.ParticleAdd(def);
        }
    }

    public static void Poison(Vector2 pos, int count, float posVariance)
    {
        // Uses the shared poison green and scale 1.
        Poison(pos, count, posVariance, defaultPoisonColor, 1f);
    }

    public static void Poison(Vector2 pos, int count, float posVariance, Color end, float scaleRatio = 1f)
    {
        Color poisonVariance = defaultPoisonVariance;
        for (int i = 0; i < count; i++)
        {
            // Bubbles rise with a vertical speed of −4 to 80 and shrink to nothing over 0.25 to 1
            // s.
            FParticleDefinition def = new FParticleDefinition("pbubble")
            {
                startColor = RandomUtils.RandomColor(end, poisonVariance),
                endColor = end,
                speedX = RXRandom.Range(-50f, 50f) * 0.8f,
                speedY = RXRandom.Range(-5f, 100f) * 0.8f,
                startRotation = RXRandom.Range(-180, 180),
                endRotation = RXRandom.Range(-180, 180),
                lifetime = RXRandom.Range(0.5f, 2f) * 0.5f,
                startScale = RXRandom.Range(1.5f, 5f) * 0.2f * scaleRatio,
                endScale = 0f,
                x = pos.x + RXRandom.Range(-posVariance, posVariance),
                y = pos.y + (RXRandom.Range(-posVariance, posVariance))
            };
            Main.instance.currentPage.ParticleAdd(def);
        }
    }

    public static void Stars(Vector2 pos, int count, float posVariance, Color end, Color variance, float scaleRatio = 1f, bool forceParticlesOnStage = false)
    {
        // Vector2.zero selects the random-speed branch of the full overload.
        Stars(pos, count, posVariance, end, variance, Vector2.zero, scaleRatio, forceParticlesOnStage);
    }

    public static void Stars(Vector2 pos, int count, float posVariance, Color end, Color variance, Vector2 speed, float scaleRatio = 1f, bool forceParticlesOnStage = false)
    {
        bool specificSpeed = (speed.x != 0f && speed.y != 0f);

        for (int i = 0; i < count; i++)
        {
            FParticleDefinition def = new FParticleDefinition("pstar4")
            {
                startColor = RandomUtils.RandomColor(end, variance),
                endColor = end
            };
            if (specificSpeed)
            {
                def.speedX = speed.x;
                def.speedY = speed.y;
                def.startRotation = def.endRotation = 0;
            }
            else
            {
                // Random speeds run ±50 across and −10 to 50 upward, with one random angle held
                // for the particle's life.
                def.speedX = RXRandom.Range(-50f, 50f) * 1f;
                def.speedY = RXRandom.Range(-10f, 50f) * 1f;
                def.startRotation = RXRandom.Range(-180, 180);
                def.endRotation = def.startRotation;
            }
            
            // Every star starts at exactly scaleRatio and eases to 0 over 0.4 to 0.8 s.
            def.lifetime = RXRandom.Range(0.4f, 0.8f);
            def.startScale = scaleRatio;
            def.endScale = 0f;
            def.scaleEaseFunction = GoEaseExponential.EaseIn;
            def.x = pos.x + RXRandom.Range(-posVariance, posVariance);
            def.y = pos.y + (RXRandom.Range(-posVariance, posVariance));
            // forceParticlesOnStage is passed straight through to the page.
            Main.instance.currentPage.ParticleAdd(def, forceParticlesOnStage);
        }
    }

    public static void StoneExplo(Vector2 pos, int count, float posVariance, Color end, float scaleRatio = 1f)
    {
        Color start = new Color(0.1f, 0.1f, 0.1f, 0f);
        // endNoAlpha is end made opaque to seed the start colour. end is a copy of the argument,
        // so setting its alpha to 0 leaves the caller's colour unchanged and makes the debris fade
        // out.
        Color endNoAlpha = new Color(end.r, end.g, end.b, 1f);
        end.a = 0f;
        for (int i = 0; i < count; i++)
        {
            FParticleDefinition def;
            // Each piece picks one of two stone textures at random.
            if (RXRandom.Float() < 0.5f)
            {
                def = new FParticleDefinition("pstone0");
            }
            else
            {
                def = new FParticleDefinition("pstone1");
            }
            def.startColor = RandomUtils.RandomColor(endNoAlpha, start);
            def.endColor = end;
            // Each axis gets a speed of 75 to 150 with a random sign, so no piece moves slower
            // than 75 on either axis and the burst flies diagonally outward.
            def.speedX = RXRandom.Range(75f, 150f) * ((RXRandom.Float() >= 0.5f) ? -1f : 1f);
            def.speedY = RXRandom.Range(75f, 150f) * ((RXRandom.Float() >= 0.5f) ? -1f : 1f);
            def.startRotation = RXRandom.Range(-180, 180);
            def.endRotation = RXRandom.Range(-180, 180);
            def.endRotation = def.startRotation;
            // Lifetime runs 0.2 to 0.8 s, and start scale runs 0.495 to 1.65 times scaleRatio,
            // shrinking to 0.
            def.lifetime = RXRandom.Range(0.5f, 2f) * 0.4f;
            def.startScale = RXRandom.Range(1.5f, 5f) * 0.33f * scaleRatio;
            def.endScale = 0f;
            def.scaleEaseFunction = GoEaseExponential.EaseIn;
            // Colour also eases in, so pieces stay near their start colour until late in life.
            def.colorEaseFunction = GoEaseExponential.EaseIn;
            def.x = pos.x + RXRandom.Range(-posVariance, posVariance);
            def.y = pos.y + RXRandom.Range(-posVariance, posVariance);
            Main.instance.currentPage.ParticleAdd(def);
        }
    }
}
