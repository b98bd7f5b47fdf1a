/*
 * Builds the shared frame for scrolling menu pages: a full-screen background, a scroll container,
 * two semi-transparent bands at the top and bottom, a title in the top band, a Back button and an
 * optional right button in the bottom band. Start creates these children and ends by calling
 * HandleResize, which sets up the first layout. Layout then places everything against the current
 * screen size each time it runs. The page listens for update and resize signals only while it is
 * on stage. Escape and the Back button both lead to HandleBack.
 */
using System.Collections.Generic;

using UnityEngine;



public class PageNav : Page

{

	/// <summary>
	/// Height of the top and bottom bands in screen units, shared with subclasses; Layout centers
	/// the title and buttons inside these bands.
	/// </summary>
	public static float bandSize = 35;

	protected FSliceButton _back;

	protected float _backMargin;

	protected FSprite _bg;

	protected FSprite _bgBottom;

	protected FSprite _bgTop;

	protected float _interfaceSize;

	protected List<FSizedContainer> _listContainers;

	protected FPseudoHtmlText _pseudoHtml;

	protected FSliceButton _rightButton;

	protected FScrollContainer _scrollContainer;

	protected FLabel _title;

	/// <summary>
	/// Lets only the first Layout reset the scroll position, so later layouts such as those after a
	/// resize keep where the user scrolled.
	/// </summary>
	protected bool _firstLayout = true;



	public PageNav ()

	{

	}



	protected override void CheckKeyboard ()

	{

		// Escape first gives the contextual popup manager a chance to hide a popup, and goes back
		// only if HideIfMinimumDisplayDuration returns false; other keys reach the base handler
		// only when Escape was not pressed.
		if (UnityEngine.Input.GetKeyDown (KeyCode.Escape)) {

			if (!ContextualPopupManager.Instance.HideIfMinimumDisplayDuration ()) {

				HandleBack (null);

			}

		} else {

			base.CheckKeyboard ();

		}

	}



	public override void HandleAddedToStage ()

	{

		// These subscriptions are removed in HandleRemovedFromStage, so the page stops receiving
		// update and resize signals once it leaves the stage.
		Futile.instance.SignalUpdate += HandleUpdate;

		Futile.screen.SignalResize += HandleResize;

		base.HandleAddedToStage ();

	}



	protected virtual void HandleBack (FSliceButton button)

	{

		// While the page is already exiting, a second Escape or Back press does not call PopFade
		// again.
		if (!this.exiting) {

			Main.instance.PopFade ();

		}

	}



	public override void HandleRemovedFromStage ()

	{

		Futile.instance.SignalUpdate -= HandleUpdate;

		Futile.screen.SignalResize -= HandleResize;

		base.HandleRemovedFromStage ();

	}



	public override void HandleResize (bool wasOrientationChange)

	{

		if (this.HandleResizeCheck ()) {

			this.SetNeedLayout (false);

		}

	}



	public override bool Layout ()

	{

		this._scrollContainer.SetSize (Futile.screen.width, Futile.screen.height);

		if (this._firstLayout) {

			this._firstLayout = false;

			// Moves the content by a very large offset with zero duration, once, to set the
			// starting scroll position.
			this._scrollContainer.MoveContentBy (new Vector2 (-1000000, -1000000), 0);

		}

		// Puts the button's left edge _backMargin from the screen's left edge, using its scaled
		// width: with a 640 wide screen, a 100 wide button at scale 1 and a margin of 10, x = -320
		// + 50 + 10 = -260.
		this._back.x = -Futile.screen.halfWidth + this._back.width * this._back.scale * 0.5f + this._backMargin;

		this._back.y = -Futile.screen.halfHeight + bandSize * 0.5f;

		if (this._rightButton != null) {

			this._rightButton.x = Futile.screen.halfWidth - this._rightButton.width * this._rightButton.scale * 0.5f - this._backMargin;

			this._rightButton.y = -Futile.screen.halfHeight + bandSize * 0.5f;

		}

		this._title.x = 0;

		this._title.y = Futile.screen.halfHeight - bandSize * 0.5f;

		this._title.scale = 1.25f;

		this._bgTop.y = Futile.screen.halfHeight - bandSize * 0.5f;

		// The band is scaled to bandSize tall and the full screen wide: a texture 70 high gets
		// scaleY 0.5.
		this._bgTop.scaleY = bandSize / this._bgTop.textureRect.height;

		this._bgTop.scaleX = Futile.screen.width / this._bgTop.textureRect.width;

		this._bgBottom.y = -Futile.screen.halfHeight + bandSize * 0.5f;

		this._bgBottom.scaleY = bandSize / this._bgBottom.textureRect.height;

		this._bgBottom.scaleX = Futile.screen.width / this._bgBottom.textureRect.width;

		this._bg.scaleX = Futile.screen.width / this._bg.textureRect.width;

		this._bg.scaleY = Futile.screen.height / this._bg.textureRect.height;

		base.Layout ();

		return false;

	}



	protected virtual void SetupRightButton (string text, FSliceButton.FSliceButtonSignalDelegate action)

	{

		// The right button is optional and null until a subclass calls this, which is why Layout
		// checks for it.
		this._rightButton = PageGame.GetMenuButton (text, action) as FSliceButton;

		AddChild (this._rightButton);

	}



	public override void Start ()

	{

		SetSizes ();

		// Children are added in drawing order: background, scrolled content, bands over the
		// content, then title, buttons and particles on top.
		this._bg = new FSprite ("losange_food5");

		AddChild (this._bg);

		this._scrollContainer = new FScrollContainer (10, 10);

		this._scrollContainer.SetContentSize (10, 10);

		AddChild (this._scrollContainer);

		this._bgTop = new FSprite ("losange_food5");

		this._bgTop.alpha = 0.75f;

		AddChild (this._bgTop);

		this._bgBottom = new FSprite ("losange_food5");

		this._bgBottom.alpha = 0.75f;

		AddChild (this._bgBottom);

		this._title = new FLabel ("trajan", string.Empty, Config.bigTextParams);

		AddChild (this._title);

		this._title.color = new Color (0.6640625f, 0.6640625f, 0.6640625f);

		this._back = PageGame.GetMenuButton ("Back", HandleBack) as FSliceButton;

		AddChild (this._back);

		this._particles = new FParticleSystem (Config.PARTICLES_MAX);

		AddChild (this._particles);

		// Runs last because Layout reads every child created above.
		this.HandleResize (true);

	}

}
