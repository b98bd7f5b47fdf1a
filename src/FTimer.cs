using UnityEngine;

/// <summary>
/// Label showing seconds as minutes:seconds (rounded up), its text size high. CountDownGo counts
/// them down to 0 with game time while the label is on the stage.
/// </summary>
public class FTimer : FLabel
{
    protected bool _countingDown;
    protected float _seconds;

    public FTimer(string fontName, FTextParams textParams, int size) : base(fontName, "0:00", textParams)
    {
        scale = size / textRect.height;
    }

    public float seconds
    {
        get { return _seconds; }
        set
        {
            _seconds = Mathf.Max(0f, value);
            int shown = (int)System.Math.Ceiling(_seconds);
            text = shown / 60 + ":" + (shown % 60).ToString("00");
        }
    }

    public void CountDownGo()
    {
        _countingDown = true;
    }

    public override void HandleAddedToStage()
    {
        base.HandleAddedToStage();
        Futile.instance.SignalUpdate += HandleUpdate;
    }

    public override void HandleRemovedFromStage()
    {
        Futile.instance.SignalUpdate -= HandleUpdate;
        base.HandleRemovedFromStage();
    }

    protected void HandleUpdate()
    {
        if (_countingDown)
        {
            seconds = _seconds - Time.deltaTime;
            _countingDown = _seconds > 0f;
        }
    }
}
