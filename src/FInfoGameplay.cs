/*
 * Shows a half-transparent black box sized to its text, which Show drops in from above the screen
 * and then sends out below it. After the exit, the box removes itself.
 */
using UnityEngine;

public class FInfoGameplay : FSizedContainer
{
	protected FButton _bg = new FButton("Futile_White", "Futile_White");
	protected FPseudoHtmlText _text;

	public FInfoGameplay(string txt)
	{
		_bg.sprite.color = new Color(0, 0, 0);
		_bg.sprite.alpha = 0.5f;
		// The background is disabled but still lets touches pass through it.
		_bg.isEnabled = false;
		_bg.letTouchesIfNotEnabled = true;
		AddChild(_bg);
		_text = new FPseudoHtmlText("helvetica48", txt, Config.textParams, 200f, PseudoHtmlTextAlign.center, -4, this);
		AddChild(_text);
		Layout();
	}

	public void Layout()
	{
		// Adds 4 units of padding, 2 on each side, around the text.
		_width = _text.width + 4;
		_height = _text.height + 4;
		_bg.scaleX = _width / _bg.hitRect.width;
		_bg.scaleY = _height / _bg.hitRect.height;
	}

	public void Show(float duration)
	{
		Main.instance.currentPage.AddChild(this);
		// Starts just above the top edge so the box begins fully hidden.
		y = Futile.screen.halfHeight + _height * 0.5f;
		// The chain takes 0.5s to ease to y = 5, then duration + 0.5s to drift to y = -5, then
		// 0.5s to exit below the bottom edge. The total is duration + 1.5s.
		GoTweenChain chain = new GoTweenChain(new GoTweenCollectionConfig().setIterations(1, GoLoopType.PingPong));
		GoTweenConfig cfg = new GoTweenConfig().floatProp("y", 5, false);
		cfg.easeType = GoEaseType.ExpoOut;
		chain.append(Go.to(this, 0.5f, cfg));
		cfg = new GoTweenConfig().floatProp("y", -5, false);
		cfg.easeType = GoEaseType.ExpoInOut;
		chain.append(Go.to(this, duration + 0.5f, cfg));
		cfg = new GoTweenConfig().floatProp("y", -Futile.screen.halfHeight - _height * 0.5f, false).onComplete(FxHelper.Instance.RemoveFromContainer);
		cfg.easeType = GoEaseType.ExpoIn;
		chain.append(Go.to(this, 0.5f, cfg));
		chain.play();
	}
}
