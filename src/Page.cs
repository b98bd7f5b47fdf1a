/*
 * Base class for screens. While on stage it hooks HandleUpdate to Futile's update signal, and the
 * default update watches the keyboard, so a non-mouse key can dismiss a contextual popup and
 * Escape can quit the app. It also derives tile sizes from the screen, offers a screen-sized lock
 * overlay that HandleResizeCheck keeps sized, and sends particles to the page's own systems when
 * it has them.
 */
using UnityEngine;

public class Page : FLayoutContainer, IBye
{
    public FContainer additiveShaderContainer;
    public bool exiting;
    protected FEmptyButton _lockScreenButton;
    protected FParticleSystem _particles;
    protected FParticleSystem _particlesGravity;

    protected float oldHeight;
    protected float oldWidth;
    public bool willBeAbandonned;

    public Page()
    {
    }

    public static void BaseSetSizes()
    {
        // Four tiles span the shorter screen side after a 60-unit margin: a 1024×768 screen gives
        // (768 − 60) / 4 = 177. tileSize below subtracts zero, so it equals fullTileSize.
        Config.fullTileSize = (Mathf.Min(Futile.screen.width, Futile.screen.height) - 60) / 4;
        Config.tileSize = Config.fullTileSize - 0 * Futile.resourceScale / Futile.displayScale;
    }

    public virtual void Bye()
    {
        willBeAbandonned = true;
    }

    protected virtual void CheckKeyboard()
    {
        bool popupHidden = false;
        if (Input.anyKeyDown
            && !Input.GetKeyDown(KeyCode.Mouse0)
            && !Input.GetKeyDown(KeyCode.Mouse1)
            && !Input.GetKeyDown(KeyCode.Mouse2)
            && !Input.GetKeyDown(KeyCode.Mouse3)
        )
        {
            popupHidden = ContextualPopupManager.Instance.HideIfMinimumDisplayDuration();
        }

        // Escape quits only when no contextual popup was hidden (or kept) by the same key press.
        if (Input.GetKeyDown(KeyCode.Escape) && !popupHidden)
        {
            Application.Quit();
        }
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

    public virtual void HandleResize(bool wasOrientationChange)
    {
    }

    protected bool HandleResizeCheck()
    {
        // Returns true only when the screen size differs from the last recorded one. The fields
        // start at zero, so the first call reports a change.
        if (oldWidth == Futile.screen.width && oldHeight == Futile.screen.height) return false;
        oldWidth = Futile.screen.width;
        oldHeight = Futile.screen.height;
        if (_lockScreenButton != null) _lockScreenButton.SetSize(Futile.screen.width, Futile.screen.height);
        return true;
    }

    protected virtual void HandleUpdate()
    {
        CheckKeyboard();
    }

    public void LockScreen(bool locked)
    {
        if (locked)
        {
            // Repeated lock calls reuse the existing overlay. Unlocking removes it and clears the
            // field, so a later lock builds a new one.
            if (_lockScreenButton == null)
            {
                _lockScreenButton = new FEmptyButton(Futile.screen.width, Futile.screen.height, null);
                AddChild(_lockScreenButton);
            }
        }
        else if (_lockScreenButton != null)
        {
            _lockScreenButton.RemoveFromContainer();
            _lockScreenButton = null;
        }
    }

    public void ParticleAdd(FParticleDefinition def, bool forceParticlesOnStage = false)
    {
        // The shared stage-level system is used when this page has none or the caller forces it.
        if (_particles != null && !forceParticlesOnStage)
        {
            _particles.AddParticle(def);
        }
        else
        {
            Main.instance.particles.AddParticle(def);
        }
    }

    public void ParticleGravtyAdd(FParticleDefinition def)
    {
        // Without a gravity system the particle is dropped.
        if (_particlesGravity != null) _particlesGravity.AddParticle(def);
    }

    protected virtual void SetSizes()
    {
        BaseSetSizes();
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }
}
