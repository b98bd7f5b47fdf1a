// Stands in for Futile's FParticleSystem and FParticleDefinition (outside code), with the game's
// ease functions, written from their callers in src/. Particles are not drawn (the renderer is not
// rebuilt): the system keeps them until their lifetime has run out.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What one particle is: its element, start position and speed, lifetime (seconds), and how its
/// scale, rotation and colour go from start to end.
/// </summary>
public class FParticleDefinition
{
    public FAtlasElement element;
    public float x;
    public float y;
    public float speedX;
    public float speedY;
    public float lifetime = 1f;
    public float startScale = 1f;
    public float endScale = 1f;
    public float startRotation;
    public float endRotation;
    public Color startColor = Color.white;
    public Color endColor = Color.white;
    public Func<float, float, float, float, float> scaleEaseFunction;
    public Func<float, float, float, float, float> colorEaseFunction;

    public FParticleDefinition(string elementName)
    {
        element = Futile.atlasManager.GetElementWithName(elementName);
    }
}

/// <summary>
/// Holds up to maxParticleCount live particles; each lives for its lifetime (game time) while the
/// system is on the stage. When full, a new particle replaces the oldest if
/// shouldNewParticlesOverwriteExistingParticles, else it is dropped.
/// </summary>
public class FParticleSystem : FNode
{
    public bool shouldNewParticlesOverwriteExistingParticles;

    protected int _maxParticleCount;
    protected List<FParticleDefinition> _particles = new List<FParticleDefinition>();
    protected List<float> _timesRemaining = new List<float>();

    public FParticleSystem(int maxParticleCount)
    {
        _maxParticleCount = maxParticleCount;
    }

    internal int particleCount
    {
        get { return _particles.Count; }
    }

    public void AddParticle(FParticleDefinition definition)
    {
        if (_particles.Count >= _maxParticleCount)
        {
            if (!shouldNewParticlesOverwriteExistingParticles)
            {
                return;
            }
            _particles.RemoveAt(0);
            _timesRemaining.RemoveAt(0);
        }
        _particles.Add(definition);
        _timesRemaining.Add(definition.lifetime);
    }

    public override void HandleAddedToStage()
    {
        Futile.instance.SignalUpdate += HandleUpdate;
        base.HandleAddedToStage();
    }

    public override void HandleRemovedFromStage()
    {
        Futile.instance.SignalUpdate -= HandleUpdate;
        base.HandleRemovedFromStage();
    }

    protected void HandleUpdate()
    {
        for (int i = _particles.Count - 1; i >= 0; i--)
        {
            _timesRemaining[i] -= Time.deltaTime;
            if (_timesRemaining[i] <= 0f)
            {
                _particles.RemoveAt(i);
                _timesRemaining.RemoveAt(i);
            }
        }
    }
}
