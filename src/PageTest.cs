/*
 * A test page that exercises many Futile features: sprites, shaders, tweens, pseudo-HTML text,
 * popups, pools, polygons and post-processing effects. Start builds the base containers, runs one
 * chosen test, and adds a back button. Many tests do not act right away; they store a handler in
 * _clickAction, and HandleMultiTouch calls it with the position of each finished touch.
 * _clickAction holds one delegate at a time, so whichever test assigned it last is the one that
 * reacts to taps. Touch and resize registration are made in HandleAddedToStage and undone in
 * HandleRemovedFromStage, and a resize reruns the orientation layout after a delay.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

public class PageTest : Page, FMultiTouchableInterface {
    /// <summary>
    /// Static, so it is shared by every PageTest instance and keeps counting across page
    /// re-creations; HandleUpdate adds one per update call.
    /// </summary>
    public static int frameCount;
    /// <summary>
    /// Both pools stay null until TestPool builds them.
    /// </summary>
    protected Pooling.Pool<FSprite> _spritePool;
    protected Pooling.Pool<FMatchSprite> _matchSpritePool;

    /// <summary>
    /// TestClickContainerTestAction clears this container before adding to it, so at most one
    /// ClickContainerTest shows at a time.
    /// </summary>
    protected FContainer _clickDraws;

    /// <summary>
    /// Tap handler set by the Test* setup methods; each assignment replaces the previous one, and
    /// while it is null, finished touches do nothing.
    /// </summary>
    private System.Action<Vector2> _clickAction;

    /// <summary>
    /// Appended to each info-stack message and incremented after the message is shown, so the first
    /// message carries 0.
    /// </summary>
    protected int _infoStackCount;
    /// <summary>
    /// Created lazily on the first info-stack tap, together with a white backdrop.
    /// </summary>
    protected FInfoStack _infoStack;

    // TestFEndlessScroll
    List<FEndlessScroll> _endlessScrollBgs;

    // GoTestKit 
    FSprite _goKitSprite;

    // Bouquet Test
    protected FSunRaysBouquet _bouquet0;
    /// <summary>
    /// Both bouquets are null until the first sun-rays tap creates them.
    /// </summary>
    protected FSunRaysBouquet _bouquet1;

    // SpeechBubbles
    protected FSpeechBubble _bubble;

    // Orientation
    FSprite _orientationSprite0;
    /// <summary>
    /// Assigned together by TestOrientation. TestOrientationResize null-checks only
    /// _orientationSprite0, so all four must be set before it runs.
    /// </summary>
    FSprite _orientationSprite1;
    FSprite _orientationSprite2;
    FSprite _orientationSprite3;

    // PostProcessing
    int _actionTestPostProcessingActionIndex = 0;
    /// <summary>
    /// Created once by TestPostProcessingFx. The action index just above picks which
    /// TestPostProcessingActionN the next tap runs.
    /// </summary>
    FSprite _postProBg;

    /// <summary>
    /// Takes object because the delayed callback hands its argument back untyped. If o is not an
    /// FAnimatableSprite, the as cast yields null and the call throws a NullReferenceException.
    /// </summary>
    protected void DelayedRunAnimation(object o) {
        (o as FAnimatableSprite).RunAnimation("idle", false);
    }

    /// <summary>
    /// Tap handler that ignores the position: each tap scrolls every layer by 10. Before
    /// TestFEndlessScroll has built the list, a tap does nothing.
    /// </summary>
    protected void EndlessScrollAdd(Vector2 pos) {
        if (_endlessScrollBgs != null) {
            foreach (FEndlessScroll scroll in _endlessScrollBgs) {
                scroll.Scroll(10);
            }
        }
    }

    /// <summary>
    /// Registers for touches and screen resizes before the base class runs. HandleRemovedFromStage
    /// must undo both, or the page would keep receiving them after removal.
    /// </summary>
    public override void HandleAddedToStage() {
        Futile.touchManager.AddMultiTouchTarget(this);

        Futile.screen.SignalResize += HandleResize;

        base.HandleAddedToStage();
    }

    /// <summary>
    /// Back button handler that fades to the title page.
    /// </summary>
    protected void HandleBackGame(FSliceButton button) {
        Main.instance.FadeToPage(PageType.PageTitle);
    }

    protected void HandleChainCompleted(AbstractGoTween tween) {
        Debug.Log("HandleChainCompleted");
    }

    /// <summary>
    /// Only TouchPhase.Ended fires _clickAction, with that touch's position. Two fingers lifted in
    /// the same frame give two calls; the other phases are ignored.
    /// </summary>
    public void HandleMultiTouch(FTouch[] touches) {
        foreach (FTouch touch in touches) {

            if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary) {
            } else if (touch.phase == TouchPhase.Ended) {
                if (_clickAction != null) {
                    _clickAction(touch.position);
                }
            } else if (touch.phase == TouchPhase.Canceled) {
            }
        }
    }

    /// <summary>
    /// Toggles between two orientations. Only an exact Landscape value switches to Portrait; any
    /// other value, Portrait included, switches to Landscape.
    /// </summary>
    protected void HandleOrientationClick(FButton button) {
        if (Screen.orientation == ScreenOrientation.Landscape) {
            Screen.orientation = ScreenOrientation.Portrait;

            Debug.Log("Portrait (test)");
        } else {
            Screen.orientation = ScreenOrientation.Landscape;

            Debug.Log("Landscape (test)");
        }
    }

    /// <summary>
    /// Undoes both registrations from HandleAddedToStage, in the same order, before the base class
    /// handles removal.
    /// </summary>
    public override void HandleRemovedFromStage() {
        Futile.touchManager.RemoveMultiTouchTarget(this);

        Futile.screen.SignalResize -= HandleResize;

        base.HandleRemovedFromStage();
    }

    /// <summary>
    /// Acts only when HandleResizeCheck returns true. It logs the new and old sizes, then schedules
    /// TestOrientationResize through StartDelayedCallback with 10, so the quadrant relayout happens
    /// later rather than inside this call.
    /// </summary>
    public override void HandleResize(bool wasOrientationChange) {
        if (HandleResizeCheck()){
            Debug.Log("HandleResize screenSize="+Futile.screen.width+"x"+Futile.screen.height+" old="+oldWidth+"x"+oldHeight);
			Futile.instance.StartDelayedCallback(TestOrientationResize, 10);
        }
    }

    /// <summary>
    /// Release handler for the button inside the scroll container; it opens a two-choice popup.
    /// </summary>
    protected void HandleScrollButtonRelease(FButton button) {
        Debug.Log("SCROLL BUTTON CLICK");

        PopupManager.Instance.Show(new Popup("TOTO", "titi patata \ntoto", "no", "yes", null, null, null), true);
    }

    protected void HandleTween0Completed(AbstractGoTween tween) {
        Debug.Log("HandleTween0Completed");
    }

    /// <summary>
    /// Assumes the tween is a GoTween whose target is an FSprite, and removes that sprite from its
    /// container once the second chained tween ends.
    /// </summary>
    protected void HandleTween1Completed(AbstractGoTween tween) {
        Debug.Log("HandleTween1Completed");

        ((tween as GoTween).target as FSprite).RemoveFromContainer();
    }

    protected override void HandleUpdate() {
        frameCount++;
    }

    /// <summary>
    /// Named by the action attribute of the fbutton tags in the pseudo-HTML tests, which also pass
    /// data='mybutttonid'. Those tests hand this page to FPseudoHtmlText as their last argument.
    /// </summary>
    public void MyMethodNameWithData(string data) {
        Debug.Log("MyMethodNameWithData called (must be declared public) data=" + data);
    }

    public void MyMethodNameWithoutData() {
        Debug.Log("MyMethodNameWithoutData called (must be declared public)");
    }

    /// <summary>
    /// Children are added in order: the click-draw container, the particle system, then whatever
    /// the chosen test adds. The back button goes last, so it sits above the rest of the page.
    /// </summary>
    public override void Start() {
        _clickDraws = new FContainer();
        AddChild(_clickDraws);

        // Capped at Config.PARTICLES_MAX particles.
        _particles = new FParticleSystem(Config.PARTICLES_MAX);
        AddChild(_particles);

        // for click methods
        TestPostProcessingFx();


        // The offsets put the button in the bottom-right corner. On a 1024-wide screen, a 200-wide
        // button at scale 0.5 gets x = 512 - 50 = 462, so it spans 412 to 512. If GetMenuButton
        // returns something other than an FSliceButton, the as cast gives null and the next line
        // throws.
        FSliceButton backButton = PageGame.GetMenuButton("BACK", HandleBackGame) as FSliceButton;
        backButton.x = (Futile.screen.halfWidth - (backButton.width*backButton.scale)*0.5f);
        backButton.y = (-Futile.screen.halfHeight + (backButton.height*backButton.scale)*0.5f);
        AddChild(backButton);
}
	
    /// <summary>
    /// Fills the screen with white, fades the animated sprite in over 0.5, and starts its "idle"
    /// animation after a 0.5 delay, when the fade finishes.
    /// </summary>
    protected void TestAnimatabeSprite() {
        FSprite background = new FSprite("Futile_White");
        // Scale is screen size over texture size. For example, a 16-pixel-wide texture on a
        // 1024-wide screen gets scaleX 64, filling the width.
        background.scaleX = Futile.screen.width/background.textureRect.width;
        background.scaleY = Futile.screen.height/background.textureRect.height;
        AddChild(background);
	
        FAnimatableSprite animatableSprite = new FAnimatableSprite("Anim-logo_0024_Image-12", "Animations/title");
        AddChild(animatableSprite);
        animatableSprite.alpha = 0;
        FxUtils.FadeIn(animatableSprite, 0.5f);
	
        Futile.instance.StartDelayedCallback(DelayedRunAnimation, animatableSprite, 0.5f);
    }

    protected void TestBlink() {
        // FX
        FSprite blinkSprite = new FSprite("Futile_White");
        AddChild(blinkSprite);
        BlinkUtil.Go(blinkSprite, 1000000000);
    }

    /// <summary>
    /// Puts a plain sprite at x -70 beside a blurred copy at x 70 for comparison. The variable
    /// sprite0 is reused for the second sprite.
    /// </summary>
    protected void TestBlurShader() {
        FShader blurShader = new FBlurShader(3f / 1000f);

        FSprite sprite0 = new FSprite("heros/maxence");
        AddChild(sprite0);
        sprite0.x = -70;
        sprite0.scale = 2;

        sprite0 = new FSprite("heros/maxence");
        sprite0.shader = blurShader;
        AddChild(sprite0);
        sprite0.x = 70;
        sprite0.scale = 2;

        GoTweenConfig config = new GoTweenConfig();
        config.oscillateFloatProp("blurAmount", 5f / 1000f, 0.5f, false);

        // The tween targets the shader object, not the sprite, so it is blurAmount on the shader
        // that oscillates, starting from the 3/1000 passed to the constructor.
        Go.to(sprite0.shader, 1000000, config);
    }

    protected void TestClickContainerTest() {
        // Each tap then runs TestClickContainerTestAction.
        _clickAction = TestClickContainerTestAction;
    }

    protected void TestClickContainerTestAction(Vector2 pos) {
        // Clearing first keeps just the newest ClickContainerTest, placed at the tap position.
        _clickDraws.RemoveAllChildren();
        _clickDraws.AddChild(new ClickContainerTest(pos));
    }

    /// <summary>
    /// A white sprite oscillates on x and y. The popup is given its starting global position,
    /// computed now through LocalToGlobal, and the moving node itself as its last argument.
    /// </summary>
    protected void TestContextualPopups() {
        FSprite followNode0 = new FSprite("Futile_White");
        AddChild(followNode0);

        GoTweenConfig config = new GoTweenConfig();
        config.oscillateFloatProp("x", 100, 2, true);
        config.oscillateFloatProp("y", 100, 1.7f, true);

        Go.to(followNode0, 1000000, config);

        ContextualPopupManager.Instance.Show("Test<br/><style text-scale='0.75'>test follow node</style>", 300, followNode0.LocalToGlobal(Vector2.zero), null, followNode0);
    }

    protected void TestDizzyStars() {
        DizzyStars dizzyStars = new DizzyStars(6);
        AddChild(dizzyStars);
        dizzyStars.Start(100, 1f, 0.25f, true);
    }

    /// <summary>
    /// The tag 0 on the counter matches the fcontainer tag='0' in the markup, which is how the
    /// counter is placed inside the popup text. The counter is set with GoTo(0, 0) and then
    /// GoTo(1000, 3f).
    /// </summary>
    public void TestFContainerTag() {
        FLabelCounter timer = new FLabelCounter("helvetica48", Config.textParams, 40);
        timer.tag = 0;
        timer.GoTo(0, 0);
        timer.GoTo(1000, 3f);
        PopupManager.Instance.Show(new Popup("Game Over", "<style text-scale='1' text-color='#EEEEEE'>You've run <fcontainer tag='0'/>meters<br/><style text-scale='0.75'>You survided 1 day, killed 10 enemies and grabbed 120 tiles.</style></style>", new List<FSizedContainer>() { timer }, 
            "OK", null, null, null, null), true);
    }

    public void TestFDoor() {
        DoorPopup popup = new DoorPopup("Dungeon completed!", "You killed TESt PSEUDOHTML", new List<FSizedContainer>(), "OK", null, null, null, null);

        // Runs a door transition with the door image, a near-black color and the popup built
        // above.
        FDoor.DoorTransition("Images/Gd_porte", new Color(0.1f, 0.1f, 0.1f), true, null, popup);
    }

    /// <summary>
    /// Builds four layers, all anchored at the bottom edge (y = -halfHeight). Each later one is
    /// added above the earlier ones. Each layer gets its own first argument (0.3, 0.55, 0.65, 0.85)
    /// and image list. Taps then go to EndlessScrollAdd.
    /// </summary>
    protected void TestFEndlessScroll() {
        // A new list is made on each call, so EndlessScrollAdd scrolls only the layers from the
        // latest call.
        _endlessScrollBgs = new List<FEndlessScroll>();

        FEndlessScroll endlessScroll;

        endlessScroll = new FEndlessScroll(0.3f, Futile.screen.width, new List<string> { "plan3_1", "plan3_2" }, -20, 200, 0.8f, 1f);
        endlessScroll.y = -Futile.screen.halfHeight;
        AddChild(endlessScroll);
        _endlessScrollBgs.Add(endlessScroll);

        endlessScroll = new FEndlessScroll(0.55f, Futile.screen.width, new List<string> { "plan2_1", "plan2_2" }, -20, 100, 0.8f, 1f);
        endlessScroll.y = -Futile.screen.halfHeight;
        AddChild(endlessScroll);
        _endlessScrollBgs.Add(endlessScroll);

        endlessScroll = new FEndlessScroll(0.65f, Futile.screen.width, new List<string> { "donjon1", "donjon2", "donjon3" }, 200, 5000, 0.5f, 0.9f);
        endlessScroll.y = -Futile.screen.halfHeight;
        AddChild(endlessScroll);
        _endlessScrollBgs.Add(endlessScroll);

        endlessScroll = new FEndlessScroll(0.85f, Futile.screen.width, new List<string> { "arbres1", "arbres2", "arbres3" }, -20, 80, 0.8f, 1f);
        endlessScroll.y = -Futile.screen.halfHeight;
        AddChild(endlessScroll);
        _endlessScrollBgs.Add(endlessScroll);

        _clickAction = EndlessScrollAdd;
    }

    /// <summary>
    /// Three Int32 values are written through a BinaryWriter, which takes 12 bytes. The stream's
    /// bytes are saved while the writer is still open.
    /// </summary>
    protected void TestFilesIO() {
        using (MemoryStream memoryStream = new MemoryStream()) {
            using (BinaryWriter writer = new BinaryWriter(memoryStream)) {
                writer.Write(0);
                writer.Write(1);
                writer.Write(10);

                FileUtils.Save("titi.txt", memoryStream.ToArray());
            }
        }

        // The values are read back in the order they were written: 0, 1, 10. If the loaded buffer
        // holds fewer than 12 bytes, ReadInt32 throws EndOfStreamException.
        byte[] loadBuffer = FileUtils.Load("titi.txt");
        Debug.Log("loadBuffer.Length="+loadBuffer.Length);
        using (MemoryStream memoryStream = new MemoryStream(loadBuffer)) {
            using (BinaryReader reader = new BinaryReader(memoryStream)) {

                Debug.Log("0=" + reader.ReadInt32());
                Debug.Log("1=" + reader.ReadInt32());
                Debug.Log("10=" + reader.ReadInt32());
            }
        }
    }

    /// <summary>
    /// The lives bar's tag 0 links it to the fcontainer tag='0' width='100' in the markup. The text
    /// width is the smaller screen side (768 on a 1024x768 screen). The info band is 1.2 times the
    /// text height, so 50 gives 60, and it is shown with ShowInfo(info, 5).
    /// </summary>
    public void TestFInfo() {
        FLivesBar livesBar = new FLivesBar(10);
        livesBar.tag = 0;
        livesBar.remainingLives = 0;
        livesBar.GoToAnimated(5, 1, 0);

        FPseudoHtmlText text = new FPseudoHtmlText("helvetica48", "<style text-scale='0.75'>Full lives!</style><br/><fcontainer tag='0' width='100'/>", Config.textParams, new List<FSizedContainer>() { livesBar }, Mathf.Min(Futile.screen.width, Futile.screen.height), PseudoHtmlTextAlign.center, 1, null);
        FInfo info = new FInfo(FInfoPosition.Top, text.height * 1.2f, text, new Color(0, 0, 0), 0.5f);
        FInfo.ShowInfo(info, 5);
    }

    public void TestFInfoStack() {
        _clickAction = TestFInfoStackClickAction;
    }

    /// <summary>
    /// On the first tap this adds a huge white backdrop and a full-screen FInfoStack. Each tap then
    /// pushes one message with a random delay between 0 and 2, and the counter moves on.
    /// </summary>
    public void TestFInfoStackClickAction(Vector2 pos) {
        if (_infoStack == null) {
            FSprite backs = new FSprite("Futile_White");
            backs.scale = 100;
            AddChild(backs);

            _infoStack = new FInfoStack();
            _infoStack.width = Futile.screen.width;
            _infoStack.height = Futile.screen.height;
            
            AddChild(_infoStack);
        }

        float delay= RXRandom.Range(0f, 2f);
		_infoStack.Show("COUCOU " + _infoStackCount + " delay="+delay, delay);
        _infoStackCount++;
    }

    protected void TestFLabelAnimate() {
        _clickAction = TestFLabelAnimateClickAction;
    }

    /// <summary>
    /// Each tap adds a new animated label and a new pseudo-HTML block, and neither is removed, so
    /// they pile up.
    /// </summary>
    protected void TestFLabelAnimateClickAction(Vector2 touch) {
        FLabelAnimate labelAnimate = new FLabelAnimate("helvetica48", "The quick brown fox\njumps over the lazy\ndog");
        labelAnimate.SetPosition(touch);
        AddChild(labelAnimate);

        GoTweenConfig config = new GoTweenConfig();
        // Tweens endVisibleCharIdx to the text length over 1, revealing the label character by
        // character.
        config.intProp("endVisibleCharIdx", labelAnimate.text.Length);
        Go.to(labelAnimate, 1, config);

        FTextParams textParams = Config.textParams;
        // The last argument, this, is the page, which declares the public MyMethodNameWithData
        // named by the fbutton action attribute.
        FPseudoHtmlText htmlText = new FPseudoHtmlText("helvetica48", "<style text-scale='1.25'>FPseudoHtmlText</style><br/>" +
            "<style text-scale='0.75'>With FPseudoHtmlText you get a PSeudo HTML renderer for Futile. The pseudo html code is rendered within a limited width (word cut), " +
            "can be centered, left or right aligned. You can change <style text-color='#FF99FF'>text colors or <style text-alpha='0.5'>alpha or <style text-scale='1.25'>size with nested styles</style></style><br/>" +
            "But that's not all, you can also display FSprites <fsprite src='diamant'/> and also " +
            "<fbutton src='yes' label='FButtons' scale='0.5' label-scale='0.5' color-down='#FF0000' action='MyMethodNameWithData' data='mybutttonid'/>. It can be used for popups or credits pages for example. " +
            "It's easy to add your own tags to instantiate your favorite Futile nodes (FSliceButton, FSliceSprite...).</style>", textParams, 400, PseudoHtmlTextAlign.left, 1, this);
        AddChild(htmlText);
        // Reset to 0 before tweening, so the block starts hidden and is revealed up to charCount
        // over 3.
        htmlText.endVisibleCharIdx = 0;

        config = new GoTweenConfig();
        config.intProp("endVisibleCharIdx", htmlText.charCount);
        Go.to(htmlText, 3, config);
    }

    public void TestFLabelCounter() {
        // Shown directly on the page with the same two GoTo calls as in the popup test.
        FLabelCounter timer = new FLabelCounter("helvetica48", Config.textParams, 40);
        timer.tag = 0;
        timer.GoTo(0, 0);
        timer.GoTo(1000, 3f);
        AddChild(timer);
    }

    /// <summary>
    /// The bubble opens at the node's current global position, pops in, and then runs
    /// TransitionFadeOut with 1. The FNodeFollower set last keeps it tied to the oscillating
    /// sprite.
    /// </summary>
    public void TestFollowers() {
        FSprite followNode = new FSprite("Futile_White");
        AddChild(followNode);

        FxUtils.Oscil(followNode, 2f, 100f, 100f);

        FPseudoHtmlText htmlText = new FPseudoHtmlText("helvetica48", "Follower!", Config.textParams, 100, PseudoHtmlTextAlign.center, 1, this);
        FSpeechBubble bubble = FSpeechBubbleManager.Instance.Show(htmlText, htmlText.width, htmlText.height, FSpeechBubbleManager.Instance.defaultContentMarginX, FSpeechBubbleManager.Instance.defaultContentMarginY,
            followNode.LocalToGlobal(Vector2.zero), FSpeechBubbleManager.Instance.defaultPointerLength, 10,
            FSpeechBubbleManager.Instance.defaultBackgroundColor, this, FSpeechBubbleManager.Instance.defaultVisibleArea);

        FSpeechBubbleManager.TransitionPop(bubble);
        FSpeechBubbleManager.TransitionFadeOut(bubble, 1);

        bubble.nodeFollower = new FNodeFollower(bubble, followNode); 
    }

    /// <summary>
    /// Exercises floating elements (float='left'), a percentage sprite width, an explicit break,
    /// and a right-aligned block. The timer is linked by tag 0, as in the popup test, but counts to
    /// 100000.
    /// </summary>
    public void TestFPseudoHtmlText() {
        FLabelCounter timer = new FLabelCounter("helvetica48", Config.textParams, 40);
        timer.tag = 0;
        timer.GoTo(0, 0);
        timer.GoTo(100000, 3f);

        FTextParams textParams = Config.textParams;
        FPseudoHtmlText htmlText = new FPseudoHtmlText("helvetica48", "<style text-scale='1.25''>FPseudoHtmlText</style><br/>" +
                                                       "<style text-scale='0.75'>With FPseudoHtmlText <fcontainer tag='0'/> you get a PSeudo HTML renderer for Futile. The pseudo html code is rendered within a limited width " +
                                                       "(word cut), can be centered, left or right aligned. You can change <style text-color='#FF99FF'>text colors or <style text-alpha='0.5'>alpha or <style text-scale='1.25'>size with " +
                                                       "nested styles</style></style><br/>But that's not all, you can also display FSprites <fsprite src='diamant' width='25%' float='left'/> and also <break/>" +
                                                       "<fbutton src='yes' label='FButtons' scale='0.5' label-scale='0.5' color-down='#FF0000' action='MyMethodNameWithData' data='mybutttonid' float='left'/>. It can be used for popups or credits pages for example. " +
                                                       "It's easy to add your own tags to instantiate your favorite Futile nodes (FSliceButton, FSliceSprite...).</style>" +
                                                       "<style align='right'><br/>Right align fsd fds fds dsf sdfqdsfqdsfdqsfqsdfqdsf dsqfqdsfds f dsqf dsqf qds f qsdf dsf qsd f dsqf qdf qds fqd sf qsdf qds fq dsf qf qf qd sfq<br/></style>",
                                                       textParams, new List<FSizedContainer> { timer }, 400, PseudoHtmlTextAlign.left, 1, this);
        AddChild(htmlText);
    }

    public void TestFRepeatSprite() {
        // Logs the resulting textureRect so the repeat size can be checked.
        FRepeatSprite rSprite = new FRepeatSprite("Images/sol", 512, 126);
        rSprite.scale = 0.5f;
        Debug.Log("rSprite.textureRect=" + rSprite.textureRect);
        AddChild(rSprite);
    }

    /// <summary>
    /// A 30x200 view over 30x600 content. The four 150-high strips at y -225, -75, 75 and 225 tile
    /// the content exactly from -300 to 300, alternating red and green. Magnets are added at y -100
    /// and 100.
    /// </summary>
    public void TestFScrollContainer() {
        FScrollContainer scrollContainer = new FScrollContainer(30, 200);
        scrollContainer.SetContentSize(30, 600);
        scrollContainer.x = -100;
        AddChild(scrollContainer);
        scrollContainer.magnets.Add(new Vector2(0, -100));
        scrollContainer.magnets.Add(new Vector2(0, 100));

        FSprite part0 = new FSprite("Futile_White");
        part0.color = new Color(1, 0, 0); ;
        // Dividing by the texture size makes each strip 30 by 150 units whatever size the white
        // texture is.
        part0.scaleX = 30 / part0.textureRect.width;
        part0.scaleY = 150 / part0.textureRect.height;
        part0.y = -225;
        scrollContainer.contentContainer.AddChild(part0);

        part0 = new FSprite("Futile_White");
        part0.color = new Color(0, 1, 0); ;
        part0.scaleX = 30 / part0.textureRect.width;
        part0.scaleY = 150 / part0.textureRect.height;
        part0.y = -75;
        scrollContainer.contentContainer.AddChild(part0);

        part0 = new FSprite("Futile_White");
        part0.color = new Color(1, 0, 0); ;
        part0.scaleX = 30 / part0.textureRect.width;
        part0.scaleY = 150 / part0.textureRect.height;
        part0.y = 75;
        scrollContainer.contentContainer.AddChild(part0);

        part0 = new FSprite("Futile_White");
        part0.color = new Color(0, 1, 0); ;
        part0.scaleX = 30 / part0.textureRect.width;
        part0.scaleY = 150 / part0.textureRect.height;
        part0.y = 225;
        scrollContainer.contentContainer.AddChild(part0);


        // The button sits inside the scrolled content, so it moves with it, and releasing it opens
        // a popup.
        FScrollButton scrollButton = new FScrollButton("Futile_White", "Futile_White", null, null);
        scrollButton.SetColors(new Color(0, 0, 1), new Color(0, 0, .5f));
        scrollButton.SignalRelease += HandleScrollButtonRelease;
        scrollContainer.contentContainer.AddChild(scrollButton);

        // A 150 by 8 bar added to the page itself, not to the scroll container.
        FSprite moveSprite = new FSprite("Futile_White");
        AddChild(moveSprite);
        moveSprite.scaleX = 150 / moveSprite.textureRect.width;
        moveSprite.scaleY = 8 / moveSprite.textureRect.height;

        // Asks the container to scroll, over 3, until the 1x1 zone at (20, 200) is in view.
        scrollContainer.MoveToMakeContentZoneVisible(new Rect(20, 200, 1, 1), 3f);
    }

    public void TestFSubSprite() {
        FSubSprite subSprite = new FSubSprite("enter", new Rect(0, 0, 0.5f, 1));
        AddChild(subSprite);

        subSprite = new FSubSprite("diamant", new Rect(0, 0, .5f, .5f));
        AddChild(subSprite);
    }

    protected void TestFTimer() {
        // Counts down from 10.5 seconds.
        FTimer timer = new FTimer("helvetica48", Config.textParams, 40);
        timer.seconds = 10.5f;
        timer.CountDownGo();
        AddChild(timer);
    }

    /// <summary>
    /// Puts a plain sprite at x -70 beside a glowing copy at x 70. As in the blur test, the tween
    /// targets the shader and oscillates both glowAmount and glowColor.
    /// </summary>
    protected void TestGlowShader() {
        FShader shder = new FGlowShader(1f / 1000, new Color(1, 0, 0, 0));

        FSprite background = new FSprite("Images/mur");
        AddChild(background);
        background.x = 0;
        background.y = 0;

        FSprite animatableSprite0 = new FSprite("food0");
        AddChild(animatableSprite0);
        animatableSprite0.x = -70;
        animatableSprite0.scale = 1;

        animatableSprite0 = new FSprite("food0");
        animatableSprite0.shader = shder;
        AddChild(animatableSprite0);
        animatableSprite0.x = 70;
        animatableSprite0.scale = 1;

        GoTweenConfig config = new GoTweenConfig();
        config.oscillateFloatProp("glowAmount", 5f / 1000f, 5f, false);
        config.oscillateColorProp("glowColor", new Color(1f, 1f, 0f, 0f), 1.5f, false);

        Go.to(animatableSprite0.shader, 1000000, config);
    }

    public void TestGoKiOnCompleteBug() {
        _clickAction = TestGoKiOnCompleteBugClickAction;
    }

    /// <summary>
    /// Each tap adds a new heart sprite and a chain that scales it to 2 and then moves it to x 100,
    /// with one ping-pong iteration. The second tween's completion handler removes the sprite, and
    /// the chain logs its own completion.
    /// </summary>
    public void TestGoKiOnCompleteBugClickAction(Vector2 pos) {
        FSprite progressSprite = new FSprite("coeur");
        AddChild(progressSprite);

        GoTweenChain chain = new GoTweenChain(
            new GoTweenCollectionConfig().setIterations(1, GoLoopType.PingPong));
        chain.autoRemoveOnComplete = true;

        GoTweenConfig config = new GoTweenConfig();
        config.floatProp("scale", 2f);
        chain.append(new GoTween(progressSprite, .5f, config, HandleTween0Completed));

        config = new GoTweenConfig();
        config.floatProp("x", 100);
        chain.append(new GoTween(progressSprite, .5f, config, HandleTween1Completed));

        chain.setOnCompleteHandler(HandleChainCompleted);
        chain.play();
    }

    protected void TestGoKitShakeGenericProp() {
        _clickAction = TestGoKitShakeGenericPropClickAction;
    }

    /// <summary>
    /// The sprite is created on the first tap only. Each tap starts a new color oscillation tween
    /// on it, lasting a random 1 to 5, with ExpoOut easing.
    /// </summary>
    protected void TestGoKitShakeGenericPropClickAction(Vector2 pos) {
        if (_goKitSprite == null) {
            _goKitSprite = new FSprite("Futile_White");
            AddChild(_goKitSprite); 
        }

        GoTweenConfig config = new GoTweenConfig();
        config.oscillateColorProp("color", new Color(.5f, .5f, .5f), .3f, true);
        config.easeType = GoEaseType.ExpoOut;

        Go.to(_goKitSprite, RXRandom.Range(1f, 5f), config);
    }

    /// <summary>
    /// A dim additive background sits under a rotating color grid whose shader cuts a hole shaped
    /// by a second sprite.
    /// </summary>
    protected void TestHoleShader() {
        FSprite background = new FSprite("Images/mur");
        background.shader = FShader.AdditiveColor;
        background.color = new Color(.1f, .1f, .1f);
        background.scale = 1;
        AddChild(background);

        // With count 1 only i = 0 runs, so x = -100 + 2*0 = -100.
        int count = 1;
        for (int i=0; i<count; i++) {
            FSprite maxence = new FSprite("Images/colorgrid");
            maxence.scaleX = 1;
            maxence.scaleY = 1;
            maxence.color = Color.red;
            maxence.y = 0;
            maxence.x = -100 + 2 * i;
            AddChild(maxence);
            GoTweenConfig config = new GoTweenConfig();
            config.oscillateFloatProp("rotation", 90, 1.5f, false);

            Go.to(maxence, 1000000, config);

            FSprite phantomMaxence = new FSprite("sun");
            phantomMaxence.scaleX = 2;
            phantomMaxence.scaleY = 2;
            // Alpha 0 keeps this sprite unseen; it serves as the shape source for the hole and is
            // tweened on y and rotation.
            phantomMaxence.alpha = 0f;
            phantomMaxence.y = 0;
            phantomMaxence.x = maxence.x;
            AddChild(phantomMaxence);


            FSpriteHolesShader shader = new FSpriteHolesShader();
            shader.SetHole0(phantomMaxence);
            // Updating every frame lets the hole track the tweened position and rotation of the
            // invisible sprite.
            shader.UpdateEveryFrameHole0();

            config = new GoTweenConfig();
            config.oscillateFloatProp("y", 120f, 5.5f, false);
            Go.to(phantomMaxence, 1000000, config);

            config = new GoTweenConfig();
            config.oscillateFloatProp("rotation", 180f, 10.5f, false);
            Go.to(phantomMaxence, 1000000, config);

            maxence.shader = shader;
        }

    }

    /// <summary>
    /// Four colored sprites are laid out as screen quadrants by the resize method, which
    /// HandleResize also schedules.
    /// </summary>
    protected void TestOrientation() {
        _orientationSprite0 = new FSprite("Futile_White");
        _orientationSprite0.color = new Color(1, 1, 1);

        _orientationSprite1 = new FSprite("Futile_White");
        _orientationSprite1.color = new Color(1, 0, 0);

        _orientationSprite2 = new FSprite("Futile_White");
        _orientationSprite2.color = new Color(0, 1, 0);

        _orientationSprite3 = new FSprite("Futile_White");
        _orientationSprite3.color = new Color(0, 0, 1);

        AddChild(_orientationSprite0);
        AddChild(_orientationSprite1);
        AddChild(_orientationSprite2);
        AddChild(_orientationSprite3);

        TestOrientationResize();
    }

    /// <summary>
    /// The null check lets HandleResize schedule this even when TestOrientation never ran. Each
    /// sprite is scaled to half the screen and centered in one quadrant: white top-left, red
    /// top-right, green bottom-left, blue bottom-right. On a 1024x768 screen, halfWidth is 512, so
    /// the white sprite is 512 wide at x -256, y 192.
    /// </summary>
    protected void TestOrientationResize() {
        if (_orientationSprite0 != null) {
            _orientationSprite0.scaleX = Futile.screen.halfWidth / _orientationSprite0.textureRect.width;
            _orientationSprite0.scaleY = Futile.screen.halfHeight / _orientationSprite0.textureRect.height;
            _orientationSprite0.x = -Futile.screen.halfWidth * 0.5f;
            _orientationSprite0.y = Futile.screen.halfHeight * 0.5f;

            _orientationSprite1.scaleX = Futile.screen.halfWidth / _orientationSprite1.textureRect.width;
            _orientationSprite1.scaleY = Futile.screen.halfHeight / _orientationSprite1.textureRect.height;
            _orientationSprite1.x = Futile.screen.halfWidth * 0.5f;
            _orientationSprite1.y = Futile.screen.halfHeight * 0.5f;

            _orientationSprite2.scaleX = Futile.screen.halfWidth / _orientationSprite2.textureRect.width;
            _orientationSprite2.scaleY = Futile.screen.halfHeight / _orientationSprite2.textureRect.height;
            _orientationSprite2.x = -Futile.screen.halfWidth * 0.5f;
            _orientationSprite2.y = -Futile.screen.halfHeight * 0.5f;

            _orientationSprite3.scaleX = Futile.screen.halfWidth / _orientationSprite3.textureRect.width;
            _orientationSprite3.scaleY = Futile.screen.halfHeight / _orientationSprite3.textureRect.height;
            _orientationSprite3.x = Futile.screen.halfWidth * 0.5f;
            _orientationSprite3.y = -Futile.screen.halfHeight * 0.5f;
        }
    }

    public void TestOscilColor() {
        FSprite sprite0 = new FSprite("Futile_White");
        AddChild(sprite0);
        FxUtils.OscilColor(sprite0, 2, new Color(1, 0.5f, 0.5f));
    }

    public void TestPolygonsClipper() {
        // The shadow layer is 20 units smaller than the screen in both directions, with the light
        // at (200, 0). The two circle sources have radii 50 and 30, and the first is moved up to y
        // 60.
        FLightSourceShadow shader = new FLightSourceShadow(Futile.screen.width - 20, Futile.screen.height - 20);
        shader.lightSource = new Vector2(200, 0);
        shader.shadowColor = Color.red;
        shader.alpha = 0.5f;

        AddChild(shader);

        CircleShadowSource circle = new CircleShadowSource(shader, 50);
        circle.y = 60;

        CircleShadowSource circle2 = new CircleShadowSource(shader, 30);
    }

    protected void TestPool() {
        // The first constructor argument is 30, with lazy loading, LIFO access and a factory that
        // makes white sprites.
        _spritePool = new Pooling.Pool<FSprite>(30, (Pooling.Pool<FSprite> p) => {
            return new FSprite("Futile_White");
        }, Pooling.LoadingMode.Lazy, Pooling.AccessMode.LIFO);

        // The sprite is released while it is still a child of the page, then acquired again, moved
        // to y 100 and added once more.
        FSprite pooled = _spritePool.Acquire();
        pooled.color = new Color(1, 0, 0);
        AddChild(pooled);

        _spritePool.Release(pooled);

        pooled = _spritePool.Acquire();
        pooled.y = 100;
        AddChild(pooled);

        // Uses FMatchSprite.NewPooledFMatchSprite as the factory; the sprite later returns itself
        // through its own Release.
        _matchSpritePool = new Pooling.Pool<FMatchSprite>(30, FMatchSprite.NewPooledFMatchSprite, Pooling.LoadingMode.Lazy, Pooling.AccessMode.LIFO);

        FMatchSprite matchSprite = _matchSpritePool.Acquire();
        matchSprite.SetElementByName("bois_bg");
        // Each of the eight border flags is true about half the time, from RXRandom.Range(0, 100)
        // < 50.
        matchSprite.SetBorders(RXRandom.Range(0, 100) <50, RXRandom.Range(0, 100) < 50, RXRandom.Range(0, 100) < 50, RXRandom.Range(0, 100) < 50, RXRandom.Range(0, 100) < 50, RXRandom.Range(0, 100) < 50, RXRandom.Range(0, 100) < 50, RXRandom.Range(0, 100) < 50);
        AddChild(matchSprite);

        // Removed from display before Release, so a pooled item is not still on screen when it
        // goes back.
        RemoveChild(matchSprite);
        matchSprite.Release();
    }

    protected void TestPopupManager() {
        PopupManager.Instance.Show(new Popup("Retreat?", 
            "<style text-scale='0.75'>Exiting when\nthere are still\nmonsters will\ncost you half of\nyour life.</style>",
            "no", "yes", null, null, null), true);
    }

    public void TestPostProcessingAction0(object o) {
        // Called only through reflection with a boxed Vector2. Any other argument makes this
        // unboxing cast throw InvalidCastException.
        Vector2 pos = (Vector2)o;

        WaveExploPostProcessing.Get().StartIt(pos);
    }

    public void TestPostProcessingAction1(object o) {
        Vector2 pos = (Vector2)o;

        ImpactPostProcessing.Get().StartIt(pos);
    }

    public void TestPostProcessingAction2(object o) {
        Vector2 pos = (Vector2)o;

        DistortionPostProcessing.Get().StartIt(pos);
    }

    /// <summary>
    /// The background is created once. Taps then cycle through the post-processing actions.
    /// </summary>
    protected void TestPostProcessingFx() {
        if (_postProBg == null) {
            _postProBg = new FSprite("Images/colorgrid");
            _postProBg.scale = 2f;
            AddChild(_postProBg);
        }

        _clickAction = TestPostProcessingFxClickAction;
    }

    /// <summary>
    /// Looks up TestPostProcessingAction0, 1, 2 in turn. At index 3 there is no such method, so the
    /// index resets to 0 and Action0 runs again. Type.GetMethod(string) finds only public methods
    /// and throws AmbiguousMatchException if a name is overloaded, so the actions must stay public,
    /// unique, and numbered from 0 without gaps.
    /// </summary>
    protected void TestPostProcessingFxClickAction(Vector2 touch) {
        Type type = GetType();

        MethodInfo mi = type.GetMethod("TestPostProcessingAction" + _actionTestPostProcessingActionIndex);
        if (mi == null) {
            _actionTestPostProcessingActionIndex = 0;
            mi = type.GetMethod("TestPostProcessingAction" + _actionTestPostProcessingActionIndex);
        }

        if (mi != null) {
            // The tap position is boxed into the argument array. The index advances only after a
            // method was found and called.
            mi.Invoke(this, new object[] { touch });

            _actionTestPostProcessingActionIndex++;
        }
    }
    /// <summary>
    /// Shows a plain and a shaded copy of the same hero sprite, at x -70 and x 70, over a wall
    /// background, for any shader passed in.
    /// </summary>
    protected void TestShader(FShader shader) {
        FSprite background = new FSprite("Images/mur");
        AddChild(background);

        FSprite animatableSprite0 = new FSprite("heros/magicianjp0");
        AddChild(animatableSprite0);
        animatableSprite0.x = -70;
        animatableSprite0.scale = 2;

        animatableSprite0 = new FSprite("heros/magicianjp0");
        animatableSprite0.shader = shader;
        AddChild(animatableSprite0);
        animatableSprite0.x = 70;
        animatableSprite0.scale = 2;
    }

    protected void TestSpeechBubbles() {
        _clickAction = TestSpeechBubblesClickAction;
    }

    /// <summary>
    /// The bubble is created once and added to Futile.stage, not to the page, so it is not a child
    /// of this page. Each tap resizes it and points it at the tap, and also shows a separate
    /// pseudo-HTML bubble there through the manager.
    /// </summary>
    protected void TestSpeechBubblesClickAction(Vector2 touch) {
        if (_bubble == null) {
            _bubble = new FSpeechBubble();
            _bubble.backgroundColor = Color.white;
            Futile.stage.AddChild(_bubble);
        }

        _bubble.SetSizeAndPointer(100, 100, touch, 10);

        FPseudoHtmlText htmlText = new FPseudoHtmlText("helvetica48", "<style text-scale='1.25'>FSpeechBubble</style><br/>" +
            "<style text-scale='0.5'>Combined with a FPseudoHtmlText. How cool is that? <style text-color='#FF99FF'><br/>" +
            "<fsprite width='50' src='diamant'/>. With FSprites and FButtons inside, that's pretty cool! " +
            "<fbutton src='yes' label='FButtons' scale='0.5' label-scale='0.5' color-down='#FF0000' action='MyMethodNameWithData' data='mybutttonid'/></style>", Config.textParams, 200, PseudoHtmlTextAlign.left, 1, this);

        FSpeechBubbleManager.TransitionPop(FSpeechBubbleManager.Instance.Show(htmlText, touch, 10));
    }

    protected void TestSunRays() {
        _clickAction = TestSunRaysClickAction;
    }

    /// <summary>
    /// The two bouquets and their endless ping-pong rotations are created only on the first tap.
    /// Later taps only set new ray lengths, with length between 10 and 200 and lengthVariation as a
    /// random fraction of length up to half.
    /// </summary>
    protected void TestSunRaysClickAction(Vector2 pos) {
        if (_bouquet0 == null) {
            _bouquet0 = new FSunRaysBouquet(7, 10, 15, 6, 100, 30, new Color(1, 1, 1, 0.5f), new Color(0.1f, 0.1f, 0.1f, 0.5f));
            AddChild(_bouquet0);
            
            GoTweenConfig config = new GoTweenConfig().floatProp("rotation", 90).setIterations(-1, GoLoopType.PingPong);
            config.easeType = GoEaseType.SineInOut;
            Go.to(_bouquet0, 2f, config);

            _bouquet1 = new FSunRaysBouquet(5, 10, 15, 6, 100, 30, new Color(1, 1, 1, 0.5f), new Color(0.1f, 0.1f, 0.1f, 0.5f));
            AddChild(_bouquet1);

            config = new GoTweenConfig().floatProp("rotation", -90).setIterations(-1, GoLoopType.PingPong);
            config.easeType = GoEaseType.SineInOut;
            // The two bouquets swing in opposite directions with different periods (2 and 1.3), so
            // their motion drifts in and out of step.
            Go.to(_bouquet1, 1.3f, config);
        }

        float length = RXRandom.Range(10f, 200f);
        float lengthVariation = length * RXRandom.Float(0.5f);

        _bouquet0.SetLength(length, lengthVariation, 0.6f, 0.5f);
        _bouquet1.SetLength(length, lengthVariation, 0.6f, 0.5f);
    }

    protected void TestThreeBandsSprite() {
        FHorizontlaThreeBandsSprite threeBandsSprite = new FHorizontlaThreeBandsSprite("par_gauche", "par_milieu", "par_droit", 400);
        AddChild(threeBandsSprite);
    }

    /// <summary>
    /// The hero oscillates on x and y. A trail of ten entries, from 5 to 50 in steps of 5, follows
    /// it and fades in over 0.5.
    /// </summary>
    protected void TestTrail() {
        FSprite follower = new FSprite("heros/magicianjp0");
        AddChild(follower);

        GoTweenConfig config = new GoTweenConfig();
        config.oscillateFloatProp("x", 100, 2, true);
        config.oscillateFloatProp("y", 100, 1.7f, true);

        Go.to(follower, 1000000, config);
        follower.scale = 2;

        new FSpriteTrail<SpriteCursor2D>(follower, new List<int> { 5, 10, 15, 20, 25, 30, 35, 40, 45, 50 }).FadeIn(0.5f);
    }

    /// <summary>
    /// Draws the same five-vertex polygon twice on Futile.stage, once plainly and once scaled (2,
    /// 0.5) and rotated 143. It then logs the second polygon's original and adjusted vertices for
    /// comparison.
    /// </summary>
    public void TestWTPolygons() {
        Vector2[] vertices = new Vector2[5] {
            new Vector2(0, 0),
            new Vector2(25, 5),
            new Vector2(35, 45),
            new Vector2(20, 23),
            new Vector2(5, 57),
        };

        WTPolygonSprite poly = new WTPolygonSprite(new WTPolygonData(vertices));
        poly.color = Color.green;
        poly.x = Futile.screen.halfWidth - 130;
        poly.y = Futile.screen.halfHeight - 50;
        Futile.stage.AddChild(poly);

        poly = new WTPolygonSprite(new WTPolygonData(vertices));
        poly.color = Color.green;
        poly.x = Futile.screen.halfWidth - 20;
        poly.y = Futile.screen.halfHeight - 50;
        poly.scaleX = 2;
        poly.scaleY = 0.5f;
        poly.rotation = 143f;
        Futile.stage.AddChild(poly);

        //test
        Vector2[] verticesOri = poly.polygonData.polygonVertices;
        for (int i = 0; i < verticesOri.Length; i++) {
            Vector2 v = verticesOri[i];
            Debug.Log("Original vertex " + i + ": " + v);
        }

        Debug.Log("===================================================================================================");

        // The adjusted data comes from the scaled and rotated sprite, so its vertices can be
        // compared line by line with the original list above.
        Vector2[] verticesAdjusted = poly.GetAdjustedPolygonData().polygonVertices;
        for (int i = 0; i < verticesAdjusted.Length; i++) {
            Vector2 v = verticesAdjusted[i];
            Debug.Log("Adjusted vertex " + i + ": " + v);
        }

        //Crazy circle
        int edgeCount = 50;
        float radius = 50f;

        Vector2[] circleVertices = new Vector2[edgeCount];
        // Angles run from 2π/50 up to a full 2π because of i + 1. For i = 0 the angle is about
        // 0.126 rad, giving about (49.6, 6.3). For i = 49 it is 2π, giving (50, 0), so the last
        // vertex closes the circle at the start of the x axis.
        for (int i = 0; i < edgeCount; i++) { // go from 1 up to vertexCount
            float cosinus = Mathf.Cos(2f * Mathf.PI / edgeCount * (i + 1)) * radius;
            float sinus = Mathf.Sin(2f * Mathf.PI / edgeCount * (i + 1)) * radius;
            circleVertices[i] = new Vector2(cosinus, sinus);
        }
        WTPolygonSprite poly3 = new WTPolygonSprite(new WTPolygonData(circleVertices));
        poly3.color = Color.cyan;
        poly3.x = Futile.screen.halfWidth - 100;
        poly3.y = Futile.screen.halfHeight - 150;
        Futile.stage.AddChild(poly3);
    }
}
