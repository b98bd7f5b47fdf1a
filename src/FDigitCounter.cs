/*
 * Shows a non-negative integer as a fixed row of single-digit labels, centred on the container's
 * origin and scaled so each label is `size` tall. Setting `val` clamps the value, stores it and
 * calls Update. Update walks the labels from the rightmost (ones) digit leftwards and changes only
 * the digits that differ. An animated change squashes the label's scaleY to zero. SwapUnit then
 * writes the pending digit kept in the label's `data` and restores the height. Digits beyond the
 * counter's width are dropped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FDigitCounter : FLayoutContainer
{
    /// <summary>
    /// Multiplied by the label scale below, so this negative gap makes neighbouring digits overlap
    /// by 5 units of unscaled glyph width.
    /// </summary>
    protected static float MARGIN = -5;

    protected int _digitsCount;
    protected List<FLabel> _labels;
    protected float _labelWidth;
    protected int _val;

    public bool animated = true;

    public FDigitCounter(int digitsCount, string fontFile, FTextParams textParams, float size)
    {
        _digitsCount = digitsCount;
        _labels = new List<FLabel>(_digitsCount);
        // A spare "0" label is used to measure glyph size. For example, a 20x40 glyph with size 60
        // gives scale 1.5 and width 30. Three digits then span 90 + (-5·1.5·2) = 75.
        FLabel lpLabel = new FLabel(fontFile, "0", textParams);
        float lpScale = size / lpLabel.textRect.height;
        _labelWidth = lpLabel.textRect.width * lpScale;
        _width = _labelWidth * _digitsCount  + MARGIN * lpScale * (_digitsCount-1);
        _height = size;
        float lpPosX = -_width * 0.5f;
        for (int i = 0; i < _digitsCount; i++)
        {
            lpLabel = new FLabel(fontFile, "0", textParams);
            lpLabel.scale = lpScale;
            // Each step advances half a label to reach that label's centre, then another half plus
            // the scaled margin to reach the next label's left edge.
            lpPosX += _labelWidth * 0.5f;
            lpLabel.x = lpPosX;
            lpPosX += _labelWidth * 0.5f + MARGIN * lpScale;
            _labels.Add(lpLabel);
            AddChild(lpLabel);
        }
    }

    public override bool Layout()
    {
        base.Layout();
        return false;
    }

    protected void SwapUnit(AbstractGoTween tween)
    {
        // Runs as the completion callback of the squash tween, so its target is the label being
        // flipped.
        FLabel lpLabel = (tween as GoTween).target as FLabel;
        lpLabel.text = (string)lpLabel.data;
        GoTweenConfig c = new GoTweenConfig().floatProp("scaleY", lpLabel.scaleX, false);
        Go.to(lpLabel, 0.05f, c);
        FxParticles.Stars(lpLabel.LocalToGlobal(UnityEngine.Vector2.zero), 10, 10.0f, Color.black, FxParticles.COLOR_ZERO, 1f, false);
    }

    protected void Update(bool animated = false)
    {
        int lvVal = _val;
        int lvDigit = _digitsCount;
        // Counts down from the last index, so the last label receives the ones digit. For example,
        // 1203 on three labels shows 2, 0, 3 and the thousands digit is lost.
        while(lvDigit-- > 0)
        {
            FLabel lpLabel = _labels[lvDigit];
            int lvDigitValue = lvVal % 10;
            string lpNewUnit = string.Empty + lvDigitValue;
            // Only labels whose digit changed are redrawn or flipped; a flip still running is
            // compared by the digit it will show.
            if(!lpNewUnit.Equals(lpLabel.data ?? lpLabel.text)) {
                lpLabel.data = lpNewUnit;
                if(animated) {
                    GoTweenConfig c = new GoTweenConfig().floatProp("scaleY", 0, false);
                    c.onComplete(SwapUnit);
                    Go.to(lpLabel, 0.05f, c);
                }
                else {
                    lpLabel.text = lpNewUnit;
                }
            }
            lvVal = (lvVal - lvDigitValue) / 10;
        }
    }

    public int val
    {
        get
        {
            return _val;
        }
        set
        {
            // Negative values are shown as 0.
            if(value < 0) {
                value = 0;
            }
            // Setting an unchanged value returns early, so no flip is started.
            if(value != _val) {
                _val = value;
                Update(animated);
            }
        }
    }
}
