/*
 * Main is the scene's MonoBehaviour hub: Start boots the Futile stage, then loads atlases and
 * fonts, then opens the first pages through InitEnd. Page changes go through GoToPage, either
 * directly or behind a fade sprite or a closing door, and a push stack lets PopFade go back to an
 * earlier page. The _transition*, _fadePage* and _doorPage* fields carry the target page and its
 * parameter across the tween and delayed callbacks, so only one transition should run at a time.
 * The remaining public methods are entry points for UI and platform events: saving on pause or
 * quit, shop purchases, prop rewards and the mode menu. Most of them cast _currentPage to PageGame
 * and so expect the game page to be showing.
 */
using com.fennetro.extraio;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Main : MonoBehaviour
{
    /// <summary>
    /// Tint passed to FDoor.DoorTransition for every door transition; (0,0,0) is black.
    /// </summary>
    private static Color BG_DOOR_COLOR = new Color(0f, 0f, 0f);
    public int kill;

    /// <summary>
    /// Page currently attached to _stage; it is replaced only inside GoToPage(Page, ...).
    /// </summary>
    public Page _currentPage;
    private PageType _currentPageType;
    protected FDoor _door;
    protected Action _doorMidletransitionActionStop;
    protected object _doorPageParam0;
    protected float _fadePageDuration;
    protected object _fadePageParam0;
    /// <summary>
    /// Pages taken off the stage by a push navigation, kept alive without Bye() so PopFade can
    /// return to the last one; any non-push navigation to a new page empties it.
    /// </summary>
    protected List<Page> _pagesStack;
    private FStage _stage;
    /// <summary>
    /// Fade target given as an instance; when set it takes precedence over _transitionPageType in
    /// MiddleFadeTransitionDelayed.
    /// </summary>
    private Page _transitionPage;
    protected DistortionPostProcessing _transitionPageDistortionPostProcessing;
    private PageType _transitionPageType;
    private bool _transitionPush;
    protected List<string> authorizedHosts;
    /// <summary>
    /// Set in Start after AwakeInit; the Show*, Resume* and StartNewGame methods route through it.
    /// </summary>
    public static Main instance;
    /// <summary>
    /// Pool of FMatchSprite objects, sized 30, that creates items with
    /// FMatchSprite.NewPooledFMatchSprite and is configured for lazy loading and LIFO access.
    /// </summary>
    public Pooling.Pool<FMatchSprite> matchSpritePool;
    protected string officialUrl;
    /// <summary>
    /// Set by GoToPage(PageType, ...) before the page is constructed and cleared at the end of
    /// GoToPage(Page, ...), so it is non-null only while the new page is created and started.
    /// </summary>
    public object pageParam0;
    public FParticleSystem particles;
    public FContainer popupsContainer;

    /// <summary>
    /// Parallel lists filled by AwakeInit: index i in each list belongs to the same config record,
    /// so they must always be appended together.
    /// </summary>
    public List<int> ID = new List<int>();
    public List<string> Name = new List<string>();
    public List<int> Contribution = new List<int>();
    public List<int> Grade = new List<int>();
    public List<int> Silver = new List<int>();
    public List<int> Weight = new List<int>();
    public List<int> Life = new List<int>();
    public List<int> Attack = new List<int>();
    public List<int> Defense = new List<int>();
    public List<int> AddLife = new List<int>();
    public List<int> AddDefense = new List<int>();
    public List<int> AddAttack = new List<int>();
    public List<int> LowestAttack = new List<int>();
    public bool IsUpgradeState;
    public bool startAtSavedGrade;
    public bool hasObtainSessionData;
    public bool hasObtainPlayerData;
    public int recordProp;

    public float time;
    public float max;
    public bool Te;
    public List<GameData> NewGameData = new List<GameData>();
    public int[] Number = new int[]
    {
            1,
            2,
            3,
            4
    };
    public List<int> Newlist = new List<int>();

    public Main()
    {
        // Unity creates this component and runs the constructor before Start, so only plain
        // objects are built here; nothing touches Futile yet.
        matchSpritePool = new Pooling.Pool<FMatchSprite>(30, FMatchSprite.NewPooledFMatchSprite, Pooling.LoadingMode.Lazy, Pooling.AccessMode.LIFO);
        officialUrl = string.Empty;
        authorizedHosts = new List<string>
                {
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty
                };
        _pagesStack = new List<Page>();
    }
    //初始化  获取配置数据
    public void AwakeInit()
    {
        // Character data has to be built before the dictionary is read below.
        GameDictionary.Instance.InitCharacterData();
        // Records from every key are concatenated in dictionary enumeration order. The lists are
        // appended to and never cleared, so a second call would add a second copy of every record.
        foreach (int item in GameDictionary.Instance.dic.Keys)
        {

            // After the loop NewGameData keeps the list of the last key enumerated.
            NewGameData = GameDictionary.Instance.dic[item];

            for (int i = 0; i < NewGameData.Count; i++)
            {
                ID.Add(NewGameData[i].ID);
                Name.Add(NewGameData[i].Name);
                Contribution.Add(NewGameData[i].Contribution);
                Grade.Add(NewGameData[i].Grade);
                Silver.Add(NewGameData[i].Silver);
                Weight.Add(NewGameData[i].Weight);
                Life.Add(NewGameData[i].Life);
                Attack.Add(NewGameData[i].Attack);
                Defense.Add(NewGameData[i].Defense);
                AddLife.Add(NewGameData[i].AddLife);
                AddDefense.Add(NewGameData[i].AddDefense);
                LowestAttack.Add(NewGameData[i].LowestAttack);
                AddAttack.Add(NewGameData[i].AddAttack);
                if (i == NewGameData.Count - 1)
                {
                    break;
                }
            }
        }
    }


    /// <summary>
    /// Door navigation: records the target and parameter, then lets the door's closed callback swap
    /// the page. Example: DoorToPage(PageType.PageStats, false) while PageStats is current does
    /// nothing; with force true it runs anyway.
    /// </summary>
    public void DoorToPage(PageType pageType, bool force, object param0 = null, DoorPopup popup = null)
    {
        if (_currentPageType != pageType || force)
        {
            _doorPageParam0 = param0;
            if (_currentPage != null)
            {
                // Flags the outgoing page as exiting while the door closes over it.
                _currentPage.exiting = true;
            }
            _transitionPageType = pageType;
            // HandleTransitionDoorClosed fires once the door has closed and performs the actual
            // page swap.
            _door = FDoor.DoorTransition("Images/Gd_porte", BG_DOOR_COLOR, true, HandleTransitionDoorClosed, popup);
            // Keeps popups and particles above the door that was just added.
            UpdateStageFront();
        }
    }

    /// <summary>
    /// Second half of a door transition; reads _transitionPageType and _doorPageParam0 before
    /// clearing them.
    /// </summary>
    protected void DoorToPageTransition()
    {
        GoToPage(_transitionPageType, true, _doorPageParam0);
        _doorPageParam0 = null;
        _transitionPageType = PageType.None;
        // The new page was added on top by GoToPage, so the door is raised again to keep covering
        // it until it opens; UpdateStageFront then puts popups and particles back above the door.
        _door.MoveToFront();
        UpdateStageFront();
        // With _door null, a later DoorToPageTransitionContinue call does nothing.
        _door = null;
    }

    /// <summary>
    /// Resumes a door transition that HandleTransitionDoorClosed paused; the page is swapped now
    /// and the door opens 0.1 s later, so the new page is in place before it shows.
    /// </summary>
    public void DoorToPageTransitionContinue()
    {
        if (_door != null)
        {
            Futile.instance.StartDelayedCallback(_door.Open, 0.1f);
            DoorToPageTransition();
        }
    }

    public void EmailFeedback(object data)
    {
        // The subject is URL-encoded (%20 is a space) because it is part of a mailto URI.
        Application.OpenURL("mailto:" + "feedback@mail.example" + "?subject=Mini%20Dongeons");
    }

    public void FadeToPage(PageType pageType)
    {
        FadeToPage(pageType, false);
    }

    public void FadeToPage(PageType pageType, bool force)
    {
        FadeToPage(pageType, Color.black, 1f, force, null);
    }

    public void FadeToPage(PageType pageType, Color color, float duration)
    {
        FadeToPage(pageType, color, duration, false, null);
    }

    /// <summary>
    /// Core fade: fades a full-screen sprite in over half of duration, swaps the page in
    /// MiddleFadeTransition, then fades it out over the other half. Example: duration 1 gives 0.5 s
    /// in, a 0.1 s pause, then 0.5 s out.
    /// </summary>
    protected void FadeToPage(Page page, Color color, float duration, object param0, bool push = false, bool distort = false)
    {
        _fadePageParam0 = param0;
        _transitionPush = push;
        _fadePageDuration = duration;
        if (_currentPage != null)
        {
            _currentPage.exiting = true;
        }
        if (page != null)
        {
            // An explicit page wins, so the type target is reset to avoid
            // MiddleFadeTransitionDelayed building a second page.
            _transitionPageType = PageType.None;
            _transitionPage = page;
        }
        FSprite fadeSprite = new FSprite("Futile_White");
        // Scales the sprite to cover the screen, e.g. a 960-wide screen over a 16-wide texture
        // rect gives scaleX 60; the stage origin is set to the centre in Start, so the sprite at
        // (0,0) is centred.
        fadeSprite.scaleX = Futile.screen.width / fadeSprite.textureRect.width;
        fadeSprite.scaleY = Futile.screen.height / fadeSprite.textureRect.height;
        fadeSprite.color = color;
        fadeSprite.alpha = 0f;
        _stage.AddChild(fadeSprite);
        // The sprite is added last, so it draws over the page, popups and particles;
        // MiddleFadeTransition receives this tween when alpha reaches 0.98.
        GoTweenConfig goTweenConfig = new GoTweenConfig().floatProp("alpha", 0.98f, false).onComplete(MiddleFadeTransition);
        goTweenConfig.setEaseType(GoEaseType.Linear);
        Go.to(fadeSprite, _fadePageDuration * 0.5f, goTweenConfig);
        // Optional distortion effect, given the same half-duration as the fade-in;
        // MiddleFadeTransitionDelayed later eases it back and HandleDistortRebonds finishes it.
        if (distort)
        {
            _transitionPageDistortionPostProcessing = DistortionPostProcessing.Get(false);
            _transitionPageDistortionPostProcessing.amplitude = 0f;
            _transitionPageDistortionPostProcessing.GoTo(false, Vector2.zero, 0.25f, _fadePageDuration * 0.5f, GoEaseType.SineInOut);
        }
    }

    /// <summary>
    /// Typed entry point: skips a fade to the page already showing unless force is true, and leaves
    /// _transitionPage null so the type is used mid-fade.
    /// </summary>
    public void FadeToPage(PageType pageType, Color color, float duration, bool force, object param0, bool push = false, bool distort = false)
    {
        if (_currentPageType != pageType || force)
        {
            _transitionPageType = pageType;
            FadeToPage(null, color, duration, param0, push, distort);
        }
    }

    public void FormFeedback(object data)
    {
        Application.OpenURL(string.Empty);
    }

    public static string GetLogCategory()
    {
        return "SWIPERPG";
    }

    public static string GetLogFixedTime()
    {
        // Whole seconds of fixed time turned into minutes and truncated to one decimal, e.g. 155 s
        // gives 2.5833, then 25, then "2.5mn".
        float minutes = (int)Time.fixedTime / 60f;
        return (int)(minutes * 10f) / 10f + "mn";
    }

    /// <summary>
    /// Formats total play time; hours are computed from the full duration rather than
    /// TimeSpan.Hours, so they do not wrap at 24.
    /// </summary>
    public static string GetLogPlayTime()
    {
        TimeSpan timeSpan = TimeSpan.FromSeconds(GenericProgressData.Instance.playDuration);
        // 0x3c is 60. Example: playDuration 3725.4 gives Seconds 5 and Minutes 2, so (3725.4 - 5 -
        // 120) / 3600 truncates to 1 and the result is "1h:02m:05s".
        int hours = (int)((GenericProgressData.Instance.playDuration - timeSpan.Seconds - 0x3c * timeSpan.Minutes) / 3600f);
        return string.Format("{0:D1}h:{1:D2}m:{2:D2}s", hours, timeSpan.Minutes, timeSpan.Seconds);
    }

    public static string GetLogTime()
    {
        // Local time with milliseconds, e.g. "20240105-14:03:09.271".
        return DateTime.Now.ToString("yyyyMMdd-HH:mm:ss.fff");
    }

    public static string GetNTimes(int n)
    {
        if (n == 0)
        {
            return "never";
        }
        if (n == 1)
        {
            return "once";
        }
        if (n == 2)
        {
            return "twice";
        }
        // Values other than 0, 1 and 2, negatives included, fall through here, e.g. 5 gives "5
        // times".
        return n + " times";
    }

    public void GoToPage(PageType pageType)
    {
        GoToPage(pageType, false, null, false);
    }

    /// <summary>
    /// Attaches pageToCreate as the current page. With push the old page is kept on _pagesStack
    /// without Bye(); without push it gets Bye(). A page that is already on top of the stack is
    /// restored instead of started.
    /// </summary>
    public void GoToPage(Page pageToCreate, bool force, object param0 = null, bool push = false)
    {
        if (pageToCreate != null)
        {
            // Enum.Parse (case-insensitive) needs a PageType member spelled like the page's class
            // name and throws ArgumentException otherwise; the type is updated before the swap.
            _currentPageType = (PageType)Enum.Parse(typeof(PageType), pageToCreate.GetType().Name, true);
            if (_currentPage != null)
            {
                // A page being pushed stays alive for a later return, so it is not sent Bye().
                if (push == false)
                {
                    _currentPage.Bye();
                }
                _stage.RemoveChild(_currentPage);
                if (push)
                {
                    _pagesStack.Add(_currentPage);
                }
            }
            _currentPage = pageToCreate;
            _stage.AddChild(_currentPage);
            // Returning to the page on top of the stack (the PopFade path): it is popped and
            // re-laid-out rather than started again, and its exiting flag is cleared because it
            // was set when the page was left.
            if ((_pagesStack.Count > 0) && (_pagesStack[_pagesStack.Count - 1] == _currentPage))
            {
                _pagesStack.RemoveAt(_pagesStack.Count - 1);
                _currentPage.HandleResize(false);
                _currentPage.exiting = false;
            }
            else
            {
                // A newly created page is started; a non-push arrival at a new page discards all
                // stacked pages.
                _currentPage.Start();
                if (push == false)
                {
                    _pagesStack.Clear();
                }
            }
            // Pages are added after popups and particles, so those two are moved back to the front
            // after each swap.
            UpdateStageFront();
        }
        pageParam0 = null;
    }

    /// <summary>
    /// Builds a page from its type name with a parameterless constructor. Type.GetType returns null
    /// when no type matches pageType.ToString(), and Activator.CreateInstance then throws.
    /// </summary>
    public void GoToPage(PageType pageType, bool force, object param0 = null, bool push = false)
    {
        if (_currentPageType != pageType || force)
        {
            // Set before construction so the new page can read it while it is created and started.
            pageParam0 = param0;
            Page page = (Page)Activator.CreateInstance(Type.GetType(pageType.ToString()));
            GoToPage(page, force, param0, push);
        }
    }

    /// <summary>
    /// Runs 0.5 s after the mid-fade distortion ease begins; clearing the field stops the next
    /// MiddleFadeTransitionDelayed from reusing this effect.
    /// </summary>
    protected void HandleDistortRebonds()
    {
        _transitionPageDistortionPostProcessing.StartIt(Vector2.zero, -0.1f, _fadePageDuration * 1.1f, _fadePageDuration * 0.5f);
        _transitionPageDistortionPostProcessing = null;
    }

    /// <summary>
    /// FDoor callback once the door has closed. When a stop action is set, auto-open is turned off,
    /// the old page is hidden and the action takes over; DoorToPageTransitionContinue must then be
    /// called to finish.
    /// </summary>
    protected void HandleTransitionDoorClosed(FDoor door)
    {
        if (_doorMidletransitionActionStop != null)
        {
            door.transitionAutoOpen = false;
            _currentPage.isVisible = false;
            _doorMidletransitionActionStop();
        }
        else
        {
            // No stop action: the page is swapped right away and the door opens by itself.
            DoorToPageTransition();
        }
    }

    protected void InitAds()
    {
        MyAdsManager.Instance.Init();
    }

    /// <summary>
    /// Runs only after LoadThings has loaded every atlas and font. The base Page is shown
    /// instantly, then the game page fades in over it, and ads are initialised one second later.
    /// </summary>
    protected void InitEnd()
    {
        GoToPage(PageType.Page);
        FadeToPage(PageType.PageGame);
        Futile.instance.StartDelayedCallback(InitAds, 1f);
    }

    /// <summary>
    /// A square screen counts as landscape because the comparison is strict.
    /// </summary>
    public bool IsPortrait()
    {
        return Futile.screen.width < Futile.screen.height;
    }

    /// <summary>
    /// Loads every atlas and font the pages use; only OutOfMemoryException is caught, so any other
    /// failure propagates out of Start.
    /// </summary>
    protected void LoadThings()
    {
        try
        {
            Futile.atlasManager.LoadAtlas("Atlases/Tiles0");
            Futile.atlasManager.LoadAtlas("Atlases/Tiles1");
            Futile.atlasManager.LoadAtlas("Atlases/TilesBgs");
            Futile.atlasManager.LoadAtlas("Atlases/menus0");
            Futile.atlasManager.LoadFont("helvetica48", "helvetica48", "Atlases/helvetica48" + Futile.resourceSuffix, 0f, 0f);
            Futile.atlasManager.LoadFont("Atlases/menus0_helvetica48", "Atlases/menus0_helvetica48", "Atlases/helvetica48" + Futile.resourceSuffix, 0f, 0f);
            Futile.atlasManager.LoadFont("gridfont96", "gridfont96", "Atlases/gridfont96" + Futile.resourceSuffix, 0f, 0f);
            Futile.atlasManager.LoadFont("Atlases/menus0_gridfont96", "Atlases/menus0_gridfont96", "Atlases/gridfont96" + Futile.resourceSuffix, 0f, 0f);
            Futile.atlasManager.LoadFont("trajan", "trajan", "Atlases/trajan" + Futile.resourceSuffix, 0f, 0f);
            Futile.atlasManager.LoadFont("Atlases/menus0_trajan", "Atlases/menus0_trajan", "Atlases/trajan" + Futile.resourceSuffix, 0f, 0f);
            Futile.atlasManager.LoadFont("Newfonts", "Newfonts", "Atlases/Newfonts" + Futile.resourceSuffix, 0f, 0f);
        }
        catch (OutOfMemoryException exception)
        {
            // The retry runs InitEnd once the assets are loaded.
            Futile.instance.StartDelayedCallback(LoadThings, 0.5f);
            return;
        }
        // Reached only after every load call above has succeeded.
        InitEnd();
    }

    protected void MiddleFadeTransition(AbstractGoTween tween)
    {
        // The tween's target is the fade sprite; it is handed to MiddleFadeTransitionDelayed after
        // 0.1 s while the screen is held almost fully covered.
        Futile.instance.StartDelayedCallback(new Action<object>(MiddleFadeTransitionDelayed), ((GoTween)tween).target, 0.1f);
    }

    /// <summary>
    /// Midpoint of a fade: swaps the page, clears the stored fade target, then fades the same
    /// sprite out over the second half of _fadePageDuration.
    /// </summary>
    protected void MiddleFadeTransitionDelayed(object o)
    {
        // The swap is forced, because FadeToPage has already applied the same-page check.
        if (_transitionPage != null)
        {
            GoToPage(_transitionPage, true, _fadePageParam0, _transitionPush);
        }
        else
        {
            GoToPage(_transitionPageType, true, _fadePageParam0, _transitionPush);
        }
        // Cleared so that a later fade does not reuse this target or parameter.
        _transitionPage = null;
        _fadePageParam0 = null;
        _transitionPageType = PageType.None;
        // The sprite is removed and added again because GoToPage put the new page above it;
        // re-adding it makes it the topmost child, above popups and particles, until it fades out.
        FSprite fadeSprite = o as FSprite;
        fadeSprite.RemoveFromContainer();
        _stage.AddChild(fadeSprite);
        // On completion FxHelper takes the sprite off its container, so each fade sprite is used
        // for one transition only.
        GoTweenConfig goTweenConfig = new GoTweenConfig().floatProp("alpha", 0f, false).onComplete(FxHelper.Instance.RemoveFromContainer);
        goTweenConfig.setEaseType(GoEaseType.Linear);
        Go.to(fadeSprite, _fadePageDuration * 0.5f, goTweenConfig);
        // Present only when the fade was started with distort true; it is eased down over 0.5 s,
        // then HandleDistortRebonds finishes the effect.
        if (_transitionPageDistortionPostProcessing != null)
        {
            _transitionPageDistortionPostProcessing.GoTo(false, Vector2.zero, 0f, 0.5f, GoEaseType.SineIn);
            Futile.instance.StartDelayedCallback(HandleDistortRebonds, 0.5f);
        }
    }

    private void OnApplicationFocus()
    {
        FSoundManager.OnApplicationFocus();
    }

    /// <summary>
    /// Pausing stops the play timer and saves, server included, while a game page is showing.
    /// Resuming restarts the timer, starts the InitPlayfab coroutine on this component and
    /// refreshes TrustedTime.
    /// </summary>
    private void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            GenericProgressData.Instance.FlushPlayDuration();
            TrySaving(true);
        }
        else
        {
            GenericProgressData.Instance.ResumePlayDuration();
            StartCoroutine(UiGame.Instances.InitPlayfab());
            TrustedTime.Refresh();
        }
    }

    /// <summary>
    /// Also called from the quit menu entry in OnClick, so progress is saved before
    /// Application.Quit.
    /// </summary>
    public void OnApplicationQuit()
    {
        TrySaving(true);
        // Application.Quit does not end play inside the editor, so code after a call to this
        // method can still run there.
        Application.Quit();
    }

    /// <summary>
    /// Fades back to the last pushed page. push is false, so the current page gets Bye() and
    /// GoToPage pops the stacked page instead of starting it; an empty stack does nothing.
    /// </summary>
    public void PopFade()
    {
        if (_pagesStack.Count > 0)
        {
            FadeToPage(_pagesStack[_pagesStack.Count - 1], Color.black, 0.25f, null);
        }
    }

    public void ResumeGoPlayPage()
    {
        instance.FadeToPage(PageType.PageGame, true);
    }

    /// <summary>
    /// Forced fade, so it runs even if PageShop is already showing.
    /// </summary>
    public void ShowErWeiMa()
    {
        instance.FadeToPage(PageType.PageShop, true);
    }

    public void ShowStats()
    {
        instance.FadeToPage(PageType.PageStats, true);
    }

    public void ShowTitle()
    {
        instance.FadeToPage(PageType.PageTitle, true);
    }

    protected void SiteLockCheckGo()
    {
        string condition = "true";
        foreach (string host in authorizedHosts)
        {
            condition = condition + " && (gmhost!='" + host + "')";
        }
    }

    private void Start()
    {
        // AwakeInit runs before instance is assigned, so it must not go through Main.instance.
        AwakeInit();
        instance = this;
        // Global tween defaults for every tween created after this point, including the fade
        // tweens.
        Go.defaultEaseType = GoEaseType.Linear;
        Go.duplicatePropertyRule = GoDuplicatePropertyRuleType.RemoveRunningProperty;
        // Futile must be initialised before Futile.stage or any sprite is used below.
        FutileParams fparams = new FutileParams(true, true, true, true);
        // Screens matched to the 480 level load _Scale1 assets; the other levels all load _Scale2
        // assets.
        fparams.AddResolutionLevel(480f, 1f, 1f, "_Scale1");
        fparams.AddResolutionLevel(960f, 2f, 2f, "_Scale2");
        fparams.AddResolutionLevel(1024f, 2f, 2f, "_Scale2");
        fparams.AddResolutionLevel(1280f, 2f, 2f, "_Scale2");
        fparams.AddResolutionLevel(2048f, 3.3f, 2f, "_Scale2");
        fparams.shouldLerpToNearestResolutionLevel = true;
        fparams.origin = new Vector2(0.5f, 0.5f);
        Futile.instance.Init(fparams);
        JPShader.Init();
        // Popups and particles are added before any page; UpdateStageFront keeps them above pages
        // added later.
        _stage = Futile.stage;
        popupsContainer = new FContainer();
        _stage.AddChild(popupsContainer);
        particles = new FParticleSystem(Config.PARTICLES_MAX);
        particles.shouldNewParticlesOverwriteExistingParticles = true;
        _stage.AddChild(particles);
        // Starts asset loading, which moves on to InitEnd when it finishes.
        LoadThings();
    }

    /// <summary>
    /// Resets progress and fades, forced, to a new game page. startAtSavedGrade is true only when
    /// isUpgradeState was false at the time of the call.
    /// </summary>
    public void StartNewGame()
    {
        GenericProgressData.Instance.Restart();
        // startAtSavedGrade is set from isUpgradeState as it is when this runs, before OnClick sets
        // the new mode.
        instance.FadeToPage(PageType.PageGame, true);
        if (UiGame.Instances.isUpgradeState == true)
        {
            startAtSavedGrade = false;
        }
        else
        {
            startAtSavedGrade = true;
        }
    }

    public void TestsWarning()
    {
        string feedback = "Feedback";
        // The fbutton tags name EmailFeedback and FormFeedback as actions, and this object is
        // handed to the Popup, so those method names are tied to this markup.
        feedback = feedback + " <fbutton " + Config.htmlFButtonsGenParams + " label='Email' action='EmailFeedback' data='0'/> <fbutton " + Config.htmlFButtonsGenParams + " label='Form' action='FormFeedback' data='0'/>";
        PopupManager.Instance.Show(new Popup("Alpha tests version " + 1, "<style text-scale='0.75'>You're playing an alpha test version of Mini Dungeons (maybe not final title), a game in the making since nov 2012.<br/><br/><style text-color='#FF1111'>Thank you</style> for testing, many things can change until the final release of the game, in particular thanks to your feedback.<br/><br/>Anonymous data is collected while you play the game (play duration, best scores, dungeons you die and why).<br/><br/>You can provide feedback by email at feedback@mail.example or with the anonymous form I've set on google forms.</style><br/><br/>" + feedback, this, null, "Close", null, null, null, null), true);
    }

    /// <summary>
    /// Saving only applies when the current page is a PageGame; on any other page nothing is saved.
    /// </summary>
    public void TrySaving(bool saveToServer)
    {
        PageGame game = _currentPage as PageGame;
        if (game != null)
        {
            game.TrySaving(saveToServer);
        }
    }

    public void UpdateStageFront()
    {
        // The order matters: particles are moved last, so they draw above popups, and both draw
        // above pages and doors.
        popupsContainer.MoveToFront();
        particles.MoveToFront();
    }

    public Page currentPage
    {
        get
        {
            return _currentPage;
        }
    }

    /// <summary>
    /// Load is an iterator, so it runs only when started through StartCoroutine; calling it
    /// directly would do nothing.
    /// </summary>
    public void Loads()
    {
        StartCoroutine(Load());
    }

    public IEnumerator Load()
    {
        PageGame game = _currentPage as PageGame;
        // Without session data or a loaded config, input is blocked, the loading panel is shown
        // and a 5 s wait is given before LogAgain. Otherwise LogAgain runs at once. If the current
        // page is not a PageGame, game is null and either branch throws.
        if (!hasObtainSessionData && !TapDaqManager.inst.isConfigLoaded)
        {
            game.CanSlide = false;
            UiGame.Instances.ShowLoad();
            yield return new WaitForSeconds(5f);
            game.CanSlide = true;
            game._grid.LogAgain();
        }
        else
        {
            game._grid.LogAgain();
        }
    }

    /// <summary>
    /// This and the following one-line wrappers switch input flags on the current PageGame;
    /// NotCanSlide turns off both sliding and clicking.
    /// </summary>
    public void CanSlide()
    {
        PageGame game = _currentPage as PageGame;
        game.CanSlide = true;
    }

    public void NotCanOnClick()
    {
        PageGame game = _currentPage as PageGame;
        game.CanOnClick = false;
    }

    public void CanOnClick()
    {
        PageGame game = _currentPage as PageGame;
        game.CanOnClick = true;
    }

    public void NotCanSlide()
    {
        PageGame game = _currentPage as PageGame;
        game.CanSlide = false;
        game.CanOnClick = false;
    }

    /// <summary>
    /// Passes the amount to the game page's own UpdateSilver overload.
    /// </summary>
    public void UpdateNewSilvers(int Num)
    {
        PageGame game = _currentPage as PageGame;
        game.UpdateSilver(Num);
    }

    /// <summary>
    /// Shop purchases keyed by button name. Each branch copies the player's silver to the grid,
    /// checks the unit price times Num, deducts it and writes it back, then adds Num items and
    /// redraws that item's label. Prices per item: blood-defense 60, attack 50, rumor 30, night
    /// attack 80, experience 100.
    /// </summary>
    public void Shop(string go, int Num)
    {
        PageGame game = _currentPage as PageGame;
        if (go == "BloodDefenseBtn")
        {
            // Syncs the grid's silver from the player before the check, so the deduction starts
            // from the player's current total.
            game._grid.SilverSum = UiGame.Instances.player.SilverSum;

            // Example: Num 3 with 200 silver costs 180 and leaves 20; with 150 silver the
            // not-enough-silver tip is shown and nothing changes.
            if (UiGame.Instances.player.SilverSum.ToString() != null && UiGame.Instances.player.SilverSum >= 60 * Num)
            {
                game._grid.SilverSum -= 60 * Num;
                game.SilverText = game._grid.SilverSum.ToString();
                UiGame.Instances.player.SilverSum = int.Parse(game.SilverText);
                // A player count of 0 adds Num to the page's own count; otherwise the page count
                // is first reset to the player's count. The label text is then parsed back into
                // the player, which keeps the page, the label and the player in step.
                if (UiGame.Instances.player.PropAddBloodDefenseNum == 0)
                {
                    game.PropAddBloodDefenseNum += Num;
                }
                else
                {
                    game.PropAddBloodDefenseNum = UiGame.Instances.player.PropAddBloodDefenseNum;
                    game.PropAddBloodDefenseNum += Num;
                }
                game.BloodDefenseText = game.PropAddBloodDefenseNum.ToString();
                UiGame.Instances.player.PropAddBloodDefenseNum = int.Parse(game.BloodDefenseText);
                UiGame.Instances.player.PropAddAttackNum = int.Parse(game.AttackText);
                // Takes the current blood-defense label off the page so that BloodDefense() can
                // add a fresh one with the new count.
                for (int i = 0; i < game._childNodes.Count; i++)
                {
                    if (game._childNodes[i] == game.AddBloodDefenseLable)
                    {
                        game.RemoveChild(game._childNodes[i]);
                    }
                }
                game.BloodDefense();
                game.UpdateSilver();
                string Strs = "成功购买" + Num + "个辎重道具";
                ShowShopTip(Strs);
                // Flags that there is new data to save after a purchase; the failure branch leaves
                // it untouched.
                PlayfabManager.shouldSave = true;
            }
            else
            {
                ShowShopTip("您的银两不够");
            }
        }
        else if (go == "AttackBtn")
        {
            // Attack purchase at 50 silver each, with the same sync, count and save flow as the
            // branch above.
            game._grid.SilverSum = UiGame.Instances.player.SilverSum;

            if (UiGame.Instances.player.SilverSum.ToString() != null && UiGame.Instances.player.SilverSum >= 50 * Num)
            {
                game._grid.SilverSum -= 50 * Num;
                game.SilverText = game._grid.SilverSum.ToString();
                UiGame.Instances.player.SilverSum = int.Parse(game.SilverText);
                if (UiGame.Instances.player.PropAddAttackNum == 0)
                {
                    game.PropAddAttackNum += Num;
                }
                else
                {
                    game.PropAddAttackNum = UiGame.Instances.player.PropAddAttackNum;
                    game.PropAddAttackNum += Num;
                }
                game.AttackText = game.PropAddAttackNum.ToString();
                UiGame.Instances.player.PropAddAttackNum = int.Parse(game.AttackText);
                game.RemoveAttack();
                game.Attack();
                game.UpdateSilver();
                string Strs = "成功购买" + Num + "个援兵道具";
                ShowShopTip(Strs);
                PlayfabManager.shouldSave = true;
            }
            else
            {
                ShowShopTip("您的银两不够");
            }
        }
        else if (go == "RumorBtn")
        {
            // Rumor purchase at 30 silver each.
            game._grid.SilverSum = UiGame.Instances.player.SilverSum;

            if (UiGame.Instances.player.SilverSum.ToString() != null && UiGame.Instances.player.SilverSum >= 30 * Num)
            {
                game._grid.SilverSum -= 30 * Num;
                game.SilverText = game._grid.SilverSum.ToString();
                UiGame.Instances.player.SilverSum = int.Parse(game.SilverText);
                if (UiGame.Instances.player.RumorNumber == 0)
                {
                    game.RumorNumber += Num;
                }
                else
                {
                    game.RumorNumber = UiGame.Instances.player.RumorNumber;
                    game.RumorNumber += Num;
                }
                game.RumorText = game.RumorNumber.ToString();
                UiGame.Instances.player.RumorNumber = int.Parse(game.RumorText);
                game.RemoveRumor();
                game.Rumor();
                game.UpdateSilver();
                string Strs = "成功购买" + Num + "个谣言道具";
                ShowShopTip(Strs);
                PlayfabManager.shouldSave = true;
            }
            else
            {
                ShowShopTip("您的银两不够");
            }
        }
        else if (go == "NightAttackBtn")
        {
            // Night-attack purchase at 80 silver each.
            game._grid.SilverSum = UiGame.Instances.player.SilverSum;

            if (UiGame.Instances.player.SilverSum.ToString() != null && UiGame.Instances.player.SilverSum >= 80 * Num)
            {
                game._grid.SilverSum -= 80 * Num;
                game.SilverText = game._grid.SilverSum.ToString();
                UiGame.Instances.player.SilverSum = int.Parse(game.SilverText);
                if (UiGame.Instances.player.PropInNightAttackNum == 0)
                {
                    game.PropInNightAttackNum += Num;
                }
                else
                {
                    game.PropInNightAttackNum = UiGame.Instances.player.PropInNightAttackNum;
                    game.PropInNightAttackNum += Num;
                }
                game.NightAttackLableText = game.PropInNightAttackNum.ToString();
                UiGame.Instances.player.PropInNightAttackNum = int.Parse(game.NightAttackLableText);
                game.RemoveNightAttack();
                game.NightAttack();
                game.UpdateSilver();
                string Strs = "成功购买" + Num + "个夜袭道具";
                ShowShopTip(Strs);
                PlayfabManager.shouldSave = true;
            }
            else
            {
                ShowShopTip("您的银两不够");
            }
        }
        else if (go == "ExperienceBtn")
        {
            // Experience button, at 100 silver each: it buys pay-tribute items and stores the
            // count straight into the player without going through label text.
            game._grid.SilverSum = UiGame.Instances.player.SilverSum;

            if (UiGame.Instances.player.SilverSum.ToString() != null && UiGame.Instances.player.SilverSum >= 100 * Num)
            {
                game._grid.SilverSum -= 100 * Num;
                game.SilverText = game._grid.SilverSum.ToString();
                UiGame.Instances.player.SilverSum = int.Parse(game.SilverText);
                if (UiGame.Instances.player.PayTributeNum == 0)
                {
                    game.PayTributeNum += Num;
                }
                else
                {
                    game.PayTributeNum = UiGame.Instances.player.PayTributeNum;
                    game.PayTributeNum += Num;
                }
                UiGame.Instances.player.PayTributeNum = game.PayTributeNum;
                game.RemovePayTribute();
                game.PayTribute();
                game.UpdateSilver();
                string Strs = "成功购买" + Num + "个上贡道具";
                ShowShopTip(Strs);
                PlayfabManager.shouldSave = true;
            }
            else
            {
                ShowShopTip("您的银两不够");
            }
        }
    }

    /// <summary>
    /// Shows a tip for two seconds. Invoke looks up Close by its name string, so renaming Close
    /// would silently leave the tip showing.
    /// </summary>
    public void ShowShopTip(string message)
    {
        ShopPanel.Instance.tipsText.SetActive(true);

        ShopPanel.Instance.tipsText.GetComponent<Text>().text = message;
        Invoke("Close", 2f);
    }

    public void Close()
    {
        ShopPanel.Instance.tipsText.SetActive(false);
    }

    /// <summary>
    /// Resets both UiGame timers around a coupon draw.
    /// </summary>
    public void Quan()
    {
        UiGame.Instance.TimeNumber = 0f;
        TapDaqManager.inst.RandomCoupons();
        UiGame.Instance.time = 0f;
    }
    /// <summary>
    /// Refreshes the silver display and rebuilds the contribution label.
    /// </summary>
    public void Sil()
    {
        PageGame game = _currentPage as PageGame;
        game.UpdateSilver();
        game.RemoveContribution();
        game.ContributionLableText();
    }
    /// <summary>
    /// Grants one prop reward: it starts a 60 s prop timer, counts the grant in Nums, flags a save,
    /// then adds one item of the kind selected by num. 1 is blood-defense, 2 attack, 3 night
    /// attack, 4 rumor and 5 pay tribute; any other num only starts the timer.
    /// </summary>
    public void Prop(int num)
    {
        PageGame game = _currentPage as PageGame;
        // This part runs whatever num is passed.
        game.Nums++;
        UiGame.Instances.PropTrue = true;
        UiGame.Instances.PropTime = 60f;
        game.PropTimeText = "60";
        game.RemovePropTime();
        game.ShowPropTime();
        TapDaqManager.inst.wasTheVideoMerchantItem = false;
        PlayfabManager.shouldSave = true;
        if (num == 1)
        {
            // Always adds to the player's stored count, so the page count follows the player even
            // when the page count was different.
            game.PropAddBloodDefenseNum = UiGame.Instances.player.PropAddBloodDefenseNum + 1;
            game.BloodDefenseText = game.PropAddBloodDefenseNum.ToString();
            UiGame.Instances.player.PropAddBloodDefenseNum = game.PropAddBloodDefenseNum;
            game.RemoveBloodDefense();
            game.BloodDefense();
        }
        else if (num == 2)
        {
            game.PropAddAttackNum = UiGame.Instances.player.PropAddAttackNum + 1;
            game.AttackText = game.PropAddAttackNum.ToString();
            UiGame.Instances.player.PropAddAttackNum = game.PropAddAttackNum;
            game.RemoveAttack();
            game.Attack();
        }
        else if (num == 3)
        {
            game.PropInNightAttackNum = UiGame.Instances.player.PropInNightAttackNum + 1;
            game.NightAttackLableText = game.PropInNightAttackNum.ToString();
            UiGame.Instances.player.PropInNightAttackNum = game.PropInNightAttackNum;
            game.RemoveNightAttack();
            game.NightAttack();
        }
        else if (num == 4)
        {
            game.RumorNumber = UiGame.Instances.player.RumorNumber + 1;
            game.RumorText = game.RumorNumber.ToString();
            UiGame.Instances.player.RumorNumber = game.RumorNumber;
            game.RemoveRumor();
            game.Rumor();
        }
        else if (num == 5)
        {
            game.PayTributeNum = UiGame.Instances.player.PayTributeNum + 1;
            game.PayTributeText = game.PayTributeNum.ToString();
            UiGame.Instances.player.PayTributeNum = game.PayTributeNum;
            game.RemoveChild(game.PayTributeLable);
            game.PayTribute();
        }
    }
    public void UpdateSilver()
    {
        PageGame game = _currentPage as PageGame;
        game.UpdateSilver();
       
    }
    public void CloseOpenMusic()
    {
        PageGame game = _currentPage as PageGame;
        game.HandleSound();
        
    }
    /// <summary>
    /// Menu actions matched by their label text. The first two start a new game in challenge or
    /// upgrade mode. The others resurrect, replay the tutorial or quit.
    /// </summary>
    public void OnClick(string name)
    {
        // Captured before StartNewGame; its fade swaps the page only after half a second plus 0.1
        // s, so game, IsGameOver and the CanSlide/CanOnClick calls below all act on the page being
        // left.
        PageGame game = _currentPage as PageGame;
        // Challenge mode: isUpgradeState becomes true and player.Mode false, set after
        // StartNewGame has read the old state.
        if (name == "挑战模式")
        {
            StartNewGame();
            UiGame.Instances.isUpgradeState = true;
            UiGame.Instances.player.Mode = false;
            // After a game over the resurrection panel is the one open; otherwise the menu is, so
            // only that one is hidden before both child groups are reset.
            if (game._grid.IsGameOver() == true)
            {
                UiGame.Instance.Resurrections.SetActive(false);
                UiGame.Instance.Parents2Children();
            }
            else
            {
                UiGame.Instance.losange_menu.SetActive(false);
            }

            UiGame.Instance.Parents1Children();
            UiGame.Instance.Parents2Children();
            UiGame.Instances.player.PropNumber = 0;
            UiGame.Instances.player.Kills = 0;
            CanSlide();
            CanOnClick();
        }
        else if (name == "升级模式")
        {
            // Upgrade mode: the reverse of the branch above, isUpgradeState false and player.Mode
            // true.
            StartNewGame();
            UiGame.Instances.isUpgradeState = false;
            UiGame.Instances.player.Mode = true;
            if (game._grid.IsGameOver() == true)
            {
                UiGame.Instance.Resurrections.SetActive(false);
                UiGame.Instance.Parents2Children();
            }
            else
            {
                UiGame.Instance.losange_menu.SetActive(false);
            }

            UiGame.Instance.Parents1Children();
            UiGame.Instance.Parents2Children();
            UiGame.Instances.player.Kills = 0;
            UiGame.Instances.player.PropNumber = 0;
            CanOnClick();
            CanSlide();
        }
        else if (name == "复活")
        {
            // Resurrection gives input back first, then lets the grid revive the player.
            CanOnClick();
            CanSlide();
            game._grid.ResurrectionBtn();
        }
        else if (name == "新手引导")
        {
            // Tutorial replay: clears tutorial progress and asks for the GridShow tutorial, then
            // closes the menu and gives input back.
            game.HideLosange();
            TutoManager.instance.ResetTutos();
            TutoManager.instance.RequestShowTutoNow(TutoType.GridShow, 0.25f, null, Vector2.zero, null, null, 50f);

            UiGame.Instance.losange_menu.SetActive(false);
            UiGame.Instance.Parents1Children();
            UiGame.Instance.Parents2Children();
            CanOnClick();
            CanSlide();
        }
        else if (name == "退出游戏")
        {
            // Saves and quits; the UI lines after it only take effect where Application.Quit does
            // not end the app.
            OnApplicationQuit();
            UiGame.Instance.losange_menu.SetActive(false);
            UiGame.Instance.Parents1Children();
            UiGame.Instance.Parents2Children();
            CanOnClick();
            CanSlide();
        }
    }
}
