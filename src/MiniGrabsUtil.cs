/*
 * Animates a batch of small sprites that burst out from one global point and then fly into a
 * target container, with a callback for each arrival and one after the last. go spawns each sprite
 * on the current page and tweens it a short way outward. HandleMiniItemExplosed then moves it into
 * _finalContainer and tweens it to the target, where HandleMiniItemArrived removes it and counts
 * down. The callbacks, target and counter are fields, so a new go call replaces them for any
 * sprites still in flight.
 */
using System;
using UnityEngine;

public class MiniGrabsUtil
{
    /// <summary>
    /// Counts the sprites still in flight, and reaching zero triggers _endAction. With a count of 0
    /// nothing is spawned, so _endAction is never called.
    /// </summary>
    protected int _countDown;
    protected Action _endAction;
    protected FContainer _finalContainer;
    protected Action _incAction;
    protected Vector2 _toPosition;

    public MiniGrabsUtil(FContainer finalContainer)
    {
        _finalContainer = finalContainer;
    }

    public void go(string elementName, float width, Vector2 globalFromPosition, Vector2 globalToPosition, int count,
        Action incAction, Action endAction = null)
    {
        _incAction = incAction;
        _endAction = endAction;
        // The target is kept in _finalContainer's local space, which is the space the sprites move
        // in during their second tween.
        _toPosition = _finalContainer.GlobalToLocal(globalToPosition);

        _countDown = count;
        FSprite itemSprite;
        FSprite shadowSprite;
        Vector2 posModifier;
        for (int i = 0; i < count; i++)
        {
            // This plain sprite only supplies the texture width for the scale below, so each item
            // ends up width units wide.
            itemSprite = new FSprite(elementName);
            itemSprite = new FShadowSprite(elementName, 6, -6)
            {
                scale = width / itemSprite.textureRect.width,
                x = globalFromPosition.x,
                y = globalFromPosition.y
            };
            Main.instance.currentPage.AddChild(itemSprite);
            if (i == 0)
            {
                posModifier = new Vector2(0, 1);
            }
            else
            {
                posModifier = RXRandom.Vector2Normalized();
            }

            // The first item always bursts straight up and the others take a random direction,
            // each at a distance of 30 to 50 units.
            posModifier *= 30 + RXRandom.Float(20);

            GoTweenConfig tweenConfig = new GoTweenConfig()
                .floatProp("x", itemSprite.x + posModifier.x)
                .floatProp("y", itemSprite.y + posModifier.y)
                .onComplete(HandleMiniItemExplosed);
            tweenConfig.setEaseType(GoEaseType.ExpoOut);
            Go.to(itemSprite, RXRandom.Range(0.4f, 0.6f), tweenConfig);
        }
    }

    public void goGold(Vector2 globalFromPosition, Vector2 globalToPosition, int count, Action incAction,
        Action endAction = null)
    {
        go("piece", 16f, globalFromPosition, globalToPosition, count, incAction,
            endAction);
    }

    public void goImproveAttack(Vector2 globalFromPosition, Vector2 globalToPosition, int count, Action incAction,
        Action endAction = null)
    {
        go("improve_attack_active", 16f, globalFromPosition, globalToPosition, count,
            incAction, endAction);
    }

    public void goImproveLife(Vector2 globalFromPosition, Vector2 globalToPosition, int count, Action incAction,
        Action endAction = null)
    {
        go("coeur_active", 16f, globalFromPosition, globalToPosition, count, incAction,
            endAction);
    }

    protected void HandleMiniItemArrived(AbstractGoTween tween)
    {
        _incAction();
        ((tween as GoTween).target as FSprite).RemoveFromContainer();
        tween.destroy();
        _countDown--;
        if (_countDown <= 0 && _endAction != null) _endAction();
    }

    protected void HandleMiniItemExplosed(AbstractGoTween tween)
    {
        FSprite sprite = (tween as GoTween).target as FSprite;
        Vector2 actualPosition = _finalContainer.GlobalToLocal(sprite.GetPosition());
        Vector2 diff = _toPosition - actualPosition;
        // Flight time grows with distance and is clamped to 0.2–0.5 s: 150 units gives 0.3 s, 50
        // units gives 0.2 s and 400 units gives 0.5 s.
        float goTime = diff.magnitude * 0.002f;
        if (goTime < 0.2f) goTime = 0.2f;
        if (goTime > 0.5f) goTime = 0.5f;
        sprite.RemoveFromContainer();
        sprite.SetPosition(actualPosition);
        _finalContainer.AddChild(sprite);
        GoTweenConfig tweenConfig = new GoTweenConfig()
            .floatProp("x", _toPosition.x)
            .floatProp("y", _toPosition.y)
            .onComplete(HandleMiniItemArrived);
        tweenConfig.setEaseType(GoEaseType.ExpoIn);
        Go.to(sprite, goTime, tweenConfig);
        tween.destroy();
    }
}
