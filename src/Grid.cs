/*
 * Runs one board of the tile game: a rows × columns grid of GridTile objects kept in a flat
 * row-major array, drawn through five stacked containers and driven frame by frame from
 * HandleUpdate. A swipe enters through Swipe, which starts the turn and opens a swipe session;
 * each frame CheckNextSwipingGridTiles slides tiles line by line, lands them, merges them and
 * queues fights, then calls the session's callback. SwipeGridDone then picks a new item or enemy
 * tile, AddNewTileInTheBoard drops it in from the screen edge, and the callback chain runs through
 * EndOfTurn and DelayedEndOfTurn to TurnPendingOver, which clears _turnPending so the next swipe
 * is accepted. Day, enemy and danger countdowns are stored in the current game session and decide
 * day/night switches and enemy spawns, while enemy kills update contribution, silver and grade
 * from the Main.instance tables and copy them into the UI player record through the page's label
 * texts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Grid : FSizedContainer, IBye
{
    /// <summary>
    /// Upper type1 bound for the boss chain in ChainBossTileDone. SwipeGridDone sets it to -1
    /// before each new tile, so with that value any boss whose type1 is 0 or more ends the chain
    /// after its first tile.
    /// </summary>
    protected int _bossChainMaxCharacterId;
    /// <summary>
    /// Boss tile being dropped or chained. While it is set, SwipeGridDone routes the drop through
    /// ChainBossTileDone, CheckBossOn reports a boss as present, and AddFightingTiles refuses to
    /// register it as an attacker.
    /// </summary>
    protected CharacterTile _bossTile;
    /// <summary>
    /// Phase in radians whose sine GridBreath hands to every tile; ResetBreathAngle puts it back to
    /// 0 after a BreathBoom.
    /// </summary>
    protected float _breathAngle;
    /// <summary>
    /// Layer for CharacterTile instances; the constructor adds it after the background and item
    /// layers, so characters draw over items and under the "over" and overlay layers.
    /// </summary>
    protected FContainer _charactersTilesContainer;
    protected int _columns;
    /// <summary>
    /// Copied from the boxed argument in DelayedEndOfTurn; when true, nextPlayer leaves the hero
    /// rotation counters untouched for that turn.
    /// </summary>
    private bool _endOfTurnfirstTurn;
    /// <summary>
    /// Unit vector from the attacker's goal position to the defender's, set by TileFightGo; both
    /// fight-arrival handlers use it for recoil and knockback, and CheckDead receives it as the
    /// direction a dead tile is flung.
    /// </summary>
    private Vector2 _fightGoDir;
    /// <summary>
    /// Set when a good-guy tile dies; blocks Swipe, PeaceTime, WarTime and ProtectionWallsToggle,
    /// and makes sure the game-over reporting runs once per death.
    /// </summary>
    protected bool _gameover;
    /// <summary>
    /// Heroes in slot order; currentHeroIndex in the game session indexes it. isAHero and
    /// EnemiesCount iterate it, so it must be created (FirstTurnDelayed, LogAgain or
    /// ResurrectionBtn) before they are called.
    /// </summary>
    protected List<CharacterTile> _heroTiles;
    public PageGame _page;
    /// <summary>
    /// The fight whose tween is playing. While it is non-null, CheckNextSwipingGridTiles keeps the
    /// swipe session open; FightOver clears it so the next queued fight can start.
    /// </summary>
    public FightTiles _pendingFight;
    protected int _rows;
    /// <summary>
    /// Tiles whose small-move physics still runs; SmallMove steps them every frame and drops each
    /// one once its own SmallMove returns true.
    /// </summary>
    protected List<GridTile> _smallMoveTiles;
    /// <summary>
    /// Callback for the end of the current swipe session, called with _swipingDir once nothing
    /// moves and no fight is left.
    /// </summary>
    protected System.Action<int> _swipeGridDoneAction;
    /// <summary>
    /// Direction index of the open session; indexes DIRECTIONS and the browse tables.
    /// </summary>
    protected int _swipingDir;
    /// <summary>
    /// True from InitSwipingTiles until the session ends; it gates CheckNextSwipingGridTiles and
    /// makes a second InitSwipingTiles call do nothing while a session is open.
    /// </summary>
    protected bool _swipingGrid;
    /// <summary>
    /// One slot per line across the starting edge: null means the line is ready to slide its next
    /// tile, a tile means that tile is still travelling, and NoMoreSwipeTile means the line is
    /// finished.
    /// </summary>
    protected GridTile[] _swipingTileLines;
    /// <summary>
    /// While above zero, FirstTurnTests drops one extra type1 1000 character per call and counts
    /// down; at zero the first turn ends normally.
    /// </summary>
    private int _testCoutdown;
    /// <summary>
    /// Half of _tileSize, cached for callers through tileHalfSize.
    /// </summary>
    protected float _tileHalfSize;
    protected float _tilePadding;
    /// <summary>
    /// Board cells in row-major order: the cell at row r, column c is _tiles[r * _columns + c], and
    /// null means empty. For 4 columns, row 2 column 1 is index 9.
    /// </summary>
    protected GridTile[] _tiles;
    /// <summary>
    /// Layer for tile backgrounds, added first so everything else draws over it; AddInTilesBgs
    /// appends to it.
    /// </summary>
    protected FContainer _tilesBgsContainer;
    protected FContainer _tilesContainer;
    protected float _tileSize;
    protected FContainer _tilesOverContainer;
    protected FContainer _tilesOverslaysContainer;
    /// <summary>
    /// True from StartOfTurn until TurnPendingOver; while set, Swipe and ProtectionWallsToggle
    /// ignore input and CanSave returns false.
    /// </summary>
    protected bool _turnPending;
    /// <summary>
    /// Direction indices set in the static constructor: LEFT_RIGHT 0, RIGHT_LEFT 1, BOTTOM_TOP 2,
    /// TOP_BOTTOM 3. They index DIRECTIONS, TILE_BORDER_INC, TILE_DEEP_INC and the three
    /// per-instance browse tables.
    /// </summary>
    public static int BOTTOM_TOP;
    public static Vector2[] DIRECTIONS;
    public static int LEFT_RIGHT;
    /// <summary>
    /// Off-board marker tile at -1, -1 written into _swipingTileLines to mark a line as finished;
    /// compared by reference.
    /// </summary>
    protected static GridTile NoMoreSwipeTile;
    public static int RIGHT_LEFT;
    /// <summary>
    /// Tweens per node shared by all grids; RemoveShowcurrentPlayerTween destroys and forgets a
    /// node's entry before a new fade is started.
    /// </summary>
    private static Dictionary<FNode, GoTween> showCurrentPlayerTweens;
    public static TileCoords[] TILE_BORDER_INC;
    /// <summary>
    /// Number of lines per direction: rows for the horizontal swipes, columns for the vertical
    /// ones.
    /// </summary>
    public int[] TILE_BROWSE_BORDER_COUNT;
    public int[] TILE_BROWSE_DEEP_COUNT;
    public TileCoords[] TILE_BROWSE_START;
    /// <summary>
    /// Step along a line toward the side tiles move to, as (row, column). For BOTTOM_TOP it is (1,
    /// 0): rows grow upward on screen (see TileGoalCoords), matching DIRECTIONS[BOTTOM_TOP] = (0,
    /// 1).
    /// </summary>
    public static TileCoords[] TILE_DEEP_INC;
    public static int TOP_BOTTOM;
    /// <summary>
    /// When set, the next AddNewTileInTheBoard that chooses its own cell and finds no target uses
    /// the tile's current r, c, then clears the flag.
    /// </summary>
    public bool IsResurrection;
    /// <summary>
    /// Passed into every merge check; at night NightAttack sets it and PeaceTimePanelDone then
    /// drops walls protection from every character. CheckNextSwipingGridTiles clears it after the
    /// first merge or the first fight it starts.
    /// </summary>
    public bool IsNightAttack;
    public bool IsAddBloodDefenses;
    public bool IsAddAttacks;
    /// <summary>
    /// Passed into merge checks and into AttackEnemy; in the fight handlers a set flag with a
    /// defender of type1 below 19 skips the blow. It is cleared when one of those branches runs,
    /// and by ProceedNextFight or SwipeTileInTheBoard whenever no turn is pending.
    /// </summary>
    public bool IsRumor;
    /// <summary>
    /// Unit vector of the last swipe the player made, set by the four SwipeX methods after calling
    /// Swipe.
    /// </summary>
    public Vector2 Direction;
    public Vector2 NewPosition;
    public int Abscissa;
    public int Ordinate;
    public int Integral;
    /// <summary>
    /// Copied from UiGame.Instances.isUpgradeState in Start. When false, enemy kills pay
    /// contribution and silver and can raise the hero's grade; when true, SwipeGridDone may spawn a
    /// boss through the warning level.
    /// </summary>
    public bool UpgradeState;
    /// <summary>
    /// Working totals for the kill reward, reloaded from the player record at each kill before the
    /// table reward is added.
    /// </summary>
    public int ContributionSum;
    public int SilverSum;
    public int InitialDefenseAddition;
    public int InitialLifeAddition;
    public int InitialAttackAddition;
    public int LowestAttackAddition;
    /// <summary>
    /// CheckBossOn adds the grade of the first enemy it finds to GradeSum and clears GradeBool when
    /// that grade is 5; with GradeBool false, ResetEnemycountDown sets the enemy countdown to 99
    /// instead of parking it.
    /// </summary>
    public bool GradeBool;
    public int GradeSum;
    /// <summary>
    /// Contribution of the table row after the last killed enemy's row, or of the last row when
    /// there is none after it.
    /// </summary>
    public int NextContribution;
    /// <summary>
    /// Set by ResurrectionBtn and cleared when a good guy dies; CheckDead reads it for the
    /// resurrection bonus.
    /// </summary>
    public bool ResurrectionSign;
    /// <summary>
    /// Counts up from 0 and stops once past 150 seconds; the resurrection reward in HandleUpdate
    /// sets it back to 0.
    /// </summary>
    public float PubilcTime;
    /// <summary>
    /// Seconds since this grid started updating, counted up to one hour; SessionSeconds is its
    /// whole-second part and LastReportedSeconds the last 300-second mark sent.
    /// </summary>
    public float SessionTime;
    public int LastReportedSeconds;
    public int SessionSeconds;
    static Grid()
    {
        BOTTOM_TOP = 2;
        DIRECTIONS = new Vector2[4];
        LEFT_RIGHT = 0;
        NoMoreSwipeTile = new GridTile(null, -1, -1);
        RIGHT_LEFT = 1;
        showCurrentPlayerTweens = new Dictionary<FNode, GoTween>();
        TOP_BOTTOM = 3;
        DIRECTIONS[LEFT_RIGHT] = new Vector2(1f, 0f);
        DIRECTIONS[RIGHT_LEFT] = new Vector2(-1f, 0f);
        DIRECTIONS[BOTTOM_TOP] = new Vector2(0f, 1f);
        DIRECTIONS[TOP_BOTTOM] = new Vector2(0f, -1f);
        // For every direction the border step is perpendicular to the deep step, so the start cell
        // plus border steps and deep steps covers the whole board once.
        TILE_BORDER_INC = new TileCoords[4];
        TILE_DEEP_INC = new TileCoords[4];
        TILE_BORDER_INC[LEFT_RIGHT] = new TileCoords(1, 0);
        TILE_DEEP_INC[LEFT_RIGHT] = new TileCoords(0, 1);
        TILE_BORDER_INC[RIGHT_LEFT] = new TileCoords(-1, 0);
        TILE_DEEP_INC[RIGHT_LEFT] = new TileCoords(0, -1);
        TILE_BORDER_INC[BOTTOM_TOP] = new TileCoords(0, -1);
        TILE_DEEP_INC[BOTTOM_TOP] = new TileCoords(1, 0);
        TILE_BORDER_INC[TOP_BOTTOM] = new TileCoords(0, 1);
        TILE_DEEP_INC[TOP_BOTTOM] = new TileCoords(-1, 0);
    }

    /// <summary>
    /// Actions that must run before the normal end-of-turn work, consumed one per DelayedEndOfTurn
    /// call; StartOfTurn empties it.
    /// </summary>
    protected List<System.Action> _beforeEndOfTurnActions = new List<System.Action>();
    /// <summary>
    /// Radians per second added to _breathAngle by GridBreath.
    /// </summary>
    protected float _breathSpeed = 1f;
    /// <summary>
    /// Fights queued during the swipe, each an attacker and its target; ProceedNextFight starts
    /// them one at a time.
    /// </summary>
    protected List<FightTiles> _fightingTiles = new List<FightTiles>();
    /// <summary>
    /// Tiles that have been given a new goal this session and have not yet landed.
    /// </summary>
    protected List<GridTile> _swipingTiles = new List<GridTile>();
    /// <summary>
    /// type1 of every hero-range character that died this game, in order of death.
    /// </summary>
    public List<int> DeadHeroTypes = new List<int>();
    /// <summary>
    /// Sound names for a death; CheckDead picks one at random with RXRandom.Range(0, 2).
    /// </summary>
    public string[] DeathSounds = new string[] { "death0", "death1" };

    /// <summary>
    /// Sizes are in the same units as the tile positions; the board is centred on this container's
    /// origin.
    /// </summary>
    public Grid(PageGame page, int rows, int columns, float tileSize, float tilePadding)
    {
        _page = page;
        _tileSize = tileSize;
        _tileHalfSize = _tileSize * 0.5f;
        _tilePadding = tilePadding;
        _rows = rows;
        _columns = columns;
        // Width is tiles plus the gaps between them: 4 columns of 100 with padding 10 give 4*100 +
        // 3*10 = 430.
        _width = (_columns * _tileSize) + ((_columns - 1) * _tilePadding);
        _height = (_rows * _tileSize) + ((_rows - 1) * _tilePadding);
        _tiles = new GridTile[_columns * _rows];
        _smallMoveTiles = new List<GridTile>();
        // Needs _rows and _columns, so it has to run after they are assigned.
        InitTileBrowseStartValues();
        // Children are added in draw order, each new container drawing over the ones before it:
        // backgrounds, items, characters, raised tiles, overlays.
        _tilesBgsContainer = new FContainer();
        AddChild(_tilesBgsContainer);
        _tilesContainer = new FContainer();
        AddChild(_tilesContainer);
        _charactersTilesContainer = new FContainer();
        AddChild(_charactersTilesContainer);
        _tilesOverContainer = new FContainer();
        AddChild(_tilesOverContainer);
        _tilesOverslaysContainer = new FContainer();
        AddChild(_tilesOverslaysContainer);
    }

    /// <summary>
    /// Each achievement popup passes EndOfTurnNotFirstTurn as its close callback, so closing it
    /// resumes DelayedEndOfTurn, which runs the next queued action or the normal end of turn.
    /// </summary>
    protected void AchievementFood4()
    {
        _page.ShowLosange("losange_food4", new System.Action(EndOfTurnNotFirstTurn), 0.5f, null);
        AchievementSound();
    }

    protected void AchievementFood5()
    {
        _page.ShowLosange("losange_food5", new System.Action(EndOfTurnNotFirstTurn), 0.5f, null);
        AchievementSound();
    }

    protected void AchievementShield4()
    {
        _page.ShowLosange("losange_shield4", new System.Action(EndOfTurnNotFirstTurn), 0.5f, null);
        AchievementSound();
    }

    protected void AchievementShield5()
    {
        _page.ShowLosange("losange_shield5", new System.Action(EndOfTurnNotFirstTurn), 0.5f, null);
        AchievementSoundFire();
    }

    /// <summary>
    /// Plays the sound after the same 0.5 s delay that is passed to ShowLosange.
    /// </summary>
    protected void AchievementSound()
    {
        Futile.instance.StartDelayedCallback(new System.Action(AchievementSoundDelayed), 0.5f);
    }

    protected void AchievementSoundDelayed()
    {
        FSoundManager.PlaySound("achievement0");
    }

    protected void AchievementSoundFire()
    {
        Futile.instance.StartDelayedCallback(new System.Action(AchievementSoundFireDelayed), 0.5f);
    }

    protected void AchievementSoundFireDelayed()
    {
        FSoundManager.PlaySound("achievement1");
    }

    /// <summary>
    /// Called from outside the grid; shows the generic popup for a food item with no achievement of
    /// its own and wires the contact button to the page.
    /// </summary>
    public void AchievementUnknownFood()
    {
        this.AchievementUnknownItem("potion", new FSliceButton.FSliceButtonSignalDelegate(this._page.HandleContactLegendaryFood));
        this.AchievementSound();
    }

    /// <summary>
    /// Builds a popup with one contact button and empty lists for the other parts, fills the item
    /// name into the text, and resumes the end of turn through EndOfTurnNotFirstTurn when it
    /// closes.
    /// </summary>
    protected void AchievementUnknownItem(string itemName, FSliceButton.FSliceButtonSignalDelegate contactAction)
    {
        List<FNode> buttons = new List<FNode> { PageGame.GetMenuButton("Concact us", contactAction) };
        List<FNode> strings = new List<FNode>();
        List<FNode> sprites = new List<FNode>();
        List<FNode> colorRects = new List<FNode>();
        List<FNode> bgButtons = new List<FNode>();
        string htmlText = $"<style text-scale='0.4'>Even the old ones don't remember anyone telling about such a powerful {itemName}. Tell us the story of your quest and maybe you can help us to forge it for the days to come.</style>";
        _page.ShowLosange("losange_menu", new System.Action(EndOfTurnNotFirstTurn), 0.5f, new LosangePopup(Futile.screen.width, htmlText, buttons, colorRects, bgButtons, null, false));
    }

    public void AchievementUnknownShield()
    {
        this.AchievementUnknownItem("shield", new FSliceButton.FSliceButtonSignalDelegate(this._page.HandleContactLegendaryShield));
        this.AchievementSoundFire();
    }

    public void AchievementUnknownWeapon()
    {
        this.AchievementUnknownItem("weapon", new FSliceButton.FSliceButtonSignalDelegate(this._page.HandleContactLegendaryWeapon));
        this.AchievementSoundFire();
    }

    protected void AchievementWeapon4()
    {
        _page.ShowLosange("losange_weapon4", new System.Action(EndOfTurnNotFirstTurn), 0.5f, null);
        AchievementSound();
    }

    protected void AchievementWeapon5()
    {
        _page.ShowLosange("losange_weapon5", new System.Action(EndOfTurnNotFirstTurn), 0.5f, null);
        AchievementSoundFire();
    }

    /// <summary>
    /// Delegates built from the same method on the same Grid compare equal, so queuing
    /// AchievementFood4 twice in one turn still shows one popup.
    /// </summary>
    public void AddEndOfTurnAction(System.Action action)
    {
        if (!_beforeEndOfTurnActions.Contains(action))
        {
            _beforeEndOfTurnActions.Add(action);
        }
    }

    /// <summary>
    /// Registers tile0 as an attacker at most once per turn (attackerInTurn), never for the boss
    /// tile. tileToFightWith is cleared in every case, so the landing step does not queue the same
    /// fight again.
    /// </summary>
    protected void AddFightingTiles(GridTile tile0, GridTile tile1, int dir)
    {
        if ((this._bossTile != tile0) && !tile0.attackerInTurn)
        {
            tile0.attackerInTurn = true;
            tile0.UnlimitMove();
            this._fightingTiles.Add(new FightTiles(tile0, tile1));
        }
        tile0.tileToFightWith = null;
    }

    public void AddInSmallMoves(GridTile tile)
    {
        if (!_smallMoveTiles.Contains(tile))
        {
            _smallMoveTiles.Add(tile);
        }
    }

    public void AddInTilesBgs(FNode node)
    {
        _tilesBgsContainer.AddChild(node);
    }

    public void AddInTilesOverlays(FNode node)
    {
        _tilesOverslaysContainer.AddChild(node);
    }

    /// <summary>
    /// Drops a new tile in from the edge for direction dir and reports back through
    /// swipeGridDoneAction once it has landed and every fight it caused is over. With forceCoords
    /// the cell is fixed; otherwise it is chosen from the cells PossibleCoordsNewTileInTheBoard
    /// offers, at most one per line.
    /// </summary>
    protected void AddNewTileInTheBoard(GridTile tile, int dir, System.Action<int> swipeGridDoneAction, TileCoords forceCoords = null)
    {
        // Empty when no line has a cell the tile can enter from the edge; that case goes to the
        // else branch at the end.
        List<TileCoords> possibleCoords = PossibleCoordsNewTileInTheBoard(tile, dir);
        if (possibleCoords.Count > 0)
        {
            tile.CreateViewHierarchy();
            TileCoords coords = null;
            // A hero needs attack 5 or more before a new enemy is aimed at an item tile instead of
            // a random cell.
            int enemyPower = 5;
            if (forceCoords == null)
            {
                // Among the candidate cells, the best defense and the best attack tile are those
                // with the highest type1; on a tie the later one replaces the kept one with chance
                // 0.5.
                if (getCurrentHeroTile() != null && getCurrentHeroTile().characterData.attack >= enemyPower && !isAHero(tile) && tile is CharacterTile)
                {
                    DefenseTile bestDefenseTarget = null;
                    AttackTile bestAttackTarget = null;
                    foreach (TileCoords c in possibleCoords)
                    {
                        GridTile candidateTile = GetGridTile(c);
                        DefenseTile def = candidateTile as DefenseTile;
                        AttackTile atk = candidateTile as AttackTile;
                        if (def != null)
                        {
                            if (bestDefenseTarget == null || def.type1 > bestDefenseTarget.type1)
                            {
                                bestDefenseTarget = def;
                            }
                            else
                            {
                                if (def.type1 == bestDefenseTarget.type1 && RXRandom.Float() < 0.5f)
                                {
                                    bestDefenseTarget = def;
                                }
                            }
                        }
                        if (atk != null)
                        {
                            if (bestAttackTarget == null || atk.type1 > bestAttackTarget.type1)
                            {
                                bestAttackTarget = atk;
                            }
                            else
                            {
                                if (atk.type1 == bestAttackTarget.type1 && RXRandom.Float() < 0.5f)
                                {
                                    bestAttackTarget = atk;
                                }
                            }
                        }
                    }
                    // Attack wins when it is at least 2 above defense, or above defense and above
                    // 4. Defense 3 with attack 5 picks attack; defense 3 with attack 4 picks
                    // defense; defense 4 with attack 5 picks attack since 5 > 4.
                    if (bestDefenseTarget != null)
                    {
                        if (bestAttackTarget != null && bestAttackTarget.type1 > bestDefenseTarget.type1 + 1)
                        {
                            coords = new TileCoords(bestAttackTarget);
                        }
                        else
                        {
                            if (bestAttackTarget != null && bestAttackTarget.type1 > bestDefenseTarget.type1 && bestAttackTarget.type1 > 4)
                            {
                                coords = new TileCoords(bestAttackTarget);
                            }
                            else
                            {
                                coords = new TileCoords(bestDefenseTarget);
                            }
                        }
                    }
                    else
                    {
                        if (bestAttackTarget != null)
                        {
                            coords = new TileCoords(bestAttackTarget);
                        }
                    }
                }
                // No target chosen: a set IsResurrection uses the tile's own r, c and is consumed,
                // otherwise any candidate cell at random.
                if (coords == null && coords == null)
                {
                    if (IsResurrection)
                    {
                        coords = new TileCoords(tile);
                        IsResurrection = false;
                    }
                    else
                    {
                        coords = RXRandom.AnyItem<TileCoords>(possibleCoords);
                    }
                }
            }
            else
            {
                coords = forceCoords;
            }
            tile.ResetLineSwiping(false);
            // A candidate cell can already hold a tile (the item targeted above); then the new
            // tile is set to merge into it on landing with sound "merge2", and an empty cell means
            // a plain landing.
            GridTile mergeTarget = GetGridTile(coords);
            if (mergeTarget == null)
            {
                tile.tileToMergeWith = null;
                tile.soundToPlayBeforeReachingGoal = null;
            }
            else
            {
                tile.CanMergeOnTile(mergeTarget, false, IsRumor, IsNightAttack);
                tile.tileToMergeWith = mergeTarget;
                tile.soundToPlayBeforeReachingGoal = "merge2";
            }
            // The array takes the tile at once, before it lands, so every lookup during the fall
            // sees the cell as occupied; an old tile there is kept only through tileToMergeWith.
            this._tiles[(coords.r * this._columns) + coords.c] = tile;
            if (tile is CharacterTile)
            {
                this._charactersTilesContainer.AddChild(tile);
            }
            else
            {
                this._tilesContainer.AddChild(tile);
            }
            // Drawn behind the other tiles of its layer while it falls.
            tile.MoveToBack();
            // If the cell one step past the landing cell holds a tile this one can fight, that
            // fight is queued when it lands.
            if (!Config.SWIPE_MODE_THREES)
            {
                TileCoords deepCoords = new TileCoords(coords);
                deepCoords.Add(TILE_DEEP_INC[dir]);
                GridTile deepTile = GetGridTile(deepCoords);
                if (tile.CanFightWithTile(deepTile))
                {
                    tile.tileToFightWith = deepTile;
                }
            }
            // Starts the fall from the off-board position TileFallingStartCoords gives for this
            // direction.
            tile.Fall(coords.r, coords.c, DIRECTIONS[dir], true, dir);
            // Opens a session with every line marked finished, so the update loop tracks only this
            // tile; it has no effect if a session is already open.
            InitSwipingTiles(dir, swipeGridDoneAction, NoMoreSwipeTile);
            this._swipingTiles.Add(tile);
            // Finds which line holds the tile's cell and puts the tile in that line's slot,
            // keeping the session open until it lands; then the slot turns null and that line is
            // browsed once more before the session ends.
            if (!Config.SWIPE_MODE_THREES)
            {
                TileCoords borderInc = TILE_BORDER_INC[dir];
                TileCoords deepInc = TILE_DEEP_INC[dir];
                int deepCount = TILE_BROWSE_DEEP_COUNT[dir];
                int c = TILE_BROWSE_BORDER_COUNT[dir];
                for (int borderIndex = 0; borderIndex < c; borderIndex += 1)
                {
                    TileCoords browseCoords = new TileCoords(TILE_BROWSE_START[dir]);
                    browseCoords.Add(borderInc, borderIndex);
                    for (int deepIndex = 0; deepIndex < deepCount; deepIndex += 1)
                    {
                        if ((tile.r == browseCoords.r) && (tile.c == browseCoords.c))
                        {
                            _swipingTileLines[borderIndex] = tile;
                            break;
                        }
                        browseCoords.Add(deepInc);
                    }
                }
            }
        }
        else
        {
            // No line has room: the tile is discarded and the callback runs at once, so the turn
            // still ends.
            tile.CleanBeforeExit();
            if (swipeGridDoneAction != null)
            {
                swipeGridDoneAction(dir);
            }
        }
    }

    /// <summary>
    /// Places a tile directly at the r, c it already holds, without a fall, a merge or a session.
    /// </summary>
    protected void AddNewTileInTheBoardNotAnimated(GridTile tile)
    {
        tile.CreateViewHierarchy();
        this._tiles[(tile.r * this._columns) + tile.c] = tile;
        if (tile is CharacterTile)
        {
            this._charactersTilesContainer.AddChild(tile);
        }
        else
        {
            this._tilesContainer.AddChild(tile);
        }
        tile.MoveToBack();
        tile.GoTo(tile.r, tile.c, true, -1);
    }

    /// <summary>
    /// 2-player callback: after the first new tile lands, one more regular item is dropped from the
    /// same direction, and only that one ends the turn.
    /// </summary>
    protected void AddOneMoreTileAfterSwipe(int dir)
    {
        AddNewTileInTheBoard(GetRegularNewTile(), dir, new System.Action<int>(AddSwipeTileDone), null);
    }

    protected void AddSwipeTileDone(int dir)
    {
        EndOfTurn(false);
    }

    /// <summary>
    /// The reset is scheduled for the same 1.5 s the boom lasts, so the breathing phase restarts
    /// from 0 when it ends.
    /// </summary>
    public void BreathBoom(float ammplitude = 5f)
    {
        new GridTilesBreathBoom(this).Go(1.5f, ammplitude);
        Futile.instance.StartDelayedCallback(new System.Action(ResetBreathAngle), 1.5f);
    }

    public void Bye()
    {
        foreach (GridTile tile in this._tiles)
        {
            if (tile != null)
            {
                tile.Bye();
            }
        }
    }

    public void CancelShakes()
    {
        ShakeUtil.Cancel(this);
        CenteredOscilUtil.Cancel(this);
    }

    /// <summary>
    /// A save is only allowed between turns.
    /// </summary>
    public bool CanSave()
    {
        return !_turnPending;
    }

    /// <summary>
    /// Callback after each boss tile lands. If the current boss type1 is below
    /// _bossChainMaxCharacterId, a copy of the same type is dropped aimed at the previous boss's
    /// cell, so it is set to merge with it. With max 2 and type1 1, one copy is dropped, and since
    /// 1 &gt;= 2 - 1 _bossTile is cleared, so the next callback ends the turn.
    /// </summary>
    protected void ChainBossTileDone(int dir)
    {
        if (_bossTile == null)
        {
            AddSwipeTileDone(dir);
        }
        else
        {
            if (_bossTile.type1 >= this._bossChainMaxCharacterId)
            {
                _bossTile = null;
                AddSwipeTileDone(dir);
            }
            else
            {
                var previousBossThing = _bossTile;
                _bossTile = new CharacterTile(this, -1, -1);
                _bossTile.InitType(previousBossThing.type1);
                AddNewTileInTheBoard(_bossTile, dir, new System.Action<int>(ChainBossTileDone), new TileCoords(previousBossThing));
                if (_bossTile.type1 >= _bossChainMaxCharacterId - 1)
                {
                    _bossTile = null;
                }
            }
        }
    }

    /// <summary>
    /// Runs the oldest queued action and returns true so DelayedEndOfTurn stops; the action is
    /// expected to call back into the end of turn, as the achievement popups do.
    /// </summary>
    protected bool CheckBeforeEndOfTurnActions()
    {
        if (_beforeEndOfTurnActions.Count > 0)
        {
            System.Action action = this._beforeEndOfTurnActions[0];
            _beforeEndOfTurnActions.RemoveAt(0);
            action();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only answers when bossOn is 2, the value SwipeGridDone sets for the upgrade-state boss. It
    /// is true while a boss tile is pending or any character with type1 19 or more is on the board;
    /// the first such character's grade is added to GradeSum on every call that finds it.
    /// </summary>
    protected bool CheckBossOn()
    {
        if (GenericProgressData.Instance.currentGameSession.bossOn == 2)
        {
            if (_bossTile != null)
                return true;
            foreach (GridTile tile in _tiles)
            {
                CharacterTile character = tile as CharacterTile;
                if (character != null)
                {
                    if (character.type1 >= 19)
                    {
                        GradeSum += character.characterData.Grade;
                        if (character.characterData.Grade == 5)
                        {
                            GradeBool = false;
                        }
                        return true;
                    }

                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns false if the tile is still alive. Otherwise it empties the cell, records a hero's
    /// death cell or pays the enemy kill reward, starts the death animation, and either starts game
    /// over (good guy) or updates kills, grade and boss scheduling (enemy).
    /// </summary>
    protected bool CheckDead(CharacterTile tile, Vector2 dir, bool highSpeed)
    {
        if (!tile.characterData.IsDead())
        {
            return false;
        }
        // The cell is freed before the animation, so moves later in the same swipe see it empty.
        _tiles[tile.r * _columns + tile.c] = null;
        // type1 below 19 is the hero range: its cell goes into the player record and
        // Main.instance.Newlist, which ResurrectionBtn later reads and clears.
        if (tile.type1 < 19)
        {
            Main.instance.Newlist.Clear();
            var player = UiGame.Instances.player;
            player.R = tile.r;
            player.C = tile.c;
            Main.instance.Newlist.Add(tile.r);
            Main.instance.Newlist.Add(tile.c);

            // SaveData reads the page labels, so it copies the values currently shown into the
            // player record; it runs again below for every death.
            SaveData();
            PlayfabManager.shouldSave = true;
            DeadHeroTypes.Add(tile.type1);
        }
        SaveData();
        tile.bg.MoveToFront();
        DeathAnim(tile, dir, highSpeed);
        // A good guy's death ends the game; anything else counts as an enemy kill.
        if (tile.characterData.IsGoodGuy())
        {
            FSoundManager.PlaySound(DeathSounds[RXRandom.Range(0, 2)]);
            ResurrectionSign = false;
            // Only the first good-guy death after _gameover was last cleared reports the score and
            // schedules the page's game over 1 s later.
            if (!_gameover)
            {
                this._gameover = true;
                SocialManager.Instance.ReportScore(GenericProgressData.Instance.currentGameSession.kills, "total_kills", false);
                Futile.instance.StartDelayedCallback(_page.GameOver, 1f);
                UiGame.Instances.player.Grade = tile.type1;
                GenericProgressData.Instance.GameOver();
            }
        }
        else
        {
            // Sends the statistic "maxKills" with value 1 for each enemy kill.
            Dictionary<string, int> stats = new Dictionary<string, int>()
         {
             {"maxKills",1},
         };
            PlayfabManager.SendUserStatistics(stats);
            FSoundManager.PlaySound(DeathSounds[RXRandom.Range(0, 2)]);
            // The session kill record uses maxType1, not the current type1.
            GenericProgressData.Instance.currentGameSession.KillEnemy(tile.maxType1);
            UiGame.Instances.player.Kills++;
            UiGame.Instances.player.KillsSum++;
            _page.KillsSumText = UiGame.Instances.player.Kills.ToString();
            _page.RemoveKillsSum();
            _page.KillsSums();
            // Outside upgrade state a kill pays contribution and silver from the table row of the
            // enemy's type1 and can raise the hero's grade.
            if (!UpgradeState)
            {
                int resurrectionBonus = 0;
                if (ResurrectionSign)
                {
                    resurrectionBonus = 0;
                }
                // Totals restart from the player record, so the page labels and the record agree
                // after the reward is added.
                this.ContributionSum = UiGame.Instances.player.ContributionSum;
                this.SilverSum = UiGame.Instances.player.SilverSum;
                // Contribution for a kill is looked up in the table row whose ID is the enemy's
                // type1, or the last row past the table. The multiplier is resurrectionBonus + 1,
                // which is 1 on both branches.
                int row = Main.instance.ID.IndexOf(tile.type1);
                if (row < 0) row = Main.instance.ID.Count - 1;
                this.ContributionSum += Main.instance.Contribution[row] * (resurrectionBonus + 1);
                this.SilverSum += Main.instance.Silver[row];
                // The row after it, or the last row for the table's last enemy.
                this.NextContribution = Main.instance.Contribution[Math.Min(row + 1, Main.instance.Contribution.Count - 1)];
                _page.ContributionText = this.ContributionSum.ToString();
                this.page.SilverText = this.SilverSum.ToString();
                UiGame.Instances.player.SilverSum = int.Parse(page.SilverText);
                // A grade-5 enemy kill sets the enemy countdown to 9 swipes.
                if (tile.characterData.Grade == 5)
                {
                    _enemyCountdown = 9;
                }
                // Every one of the first 18 rows whose contribution threshold the total reaches
                // overwrites the hero's type1 and grade name, so the last such row in table order
                // wins. With thresholds 0, 50, 120 and a total of 80, rows 0 and 1 pass and row 1
                // is applied.
                for (int i = 0; i < 18; i++)
                {
                    if (int.Parse(_page.ContributionText) >= Main.instance.Contribution[i])
                    {
                        getCurrentHeroTile()._type1 = Main.instance.ID[i];
                        _page.GradeNameText = Main.instance.Name[i];
                        UiGame.Instances.player.Grade = getCurrentHeroTile()._type1;
                        UiGame.Instances.player.GradeName = _page.GradeNameText;
                    }
                }
                SaveData();
                _page.RefreshContributionAndSilverLabels();

            }
            // Each Grade entry equal to the hero's type1 adds its life, defense and attack bonus;
            // this runs on every enemy kill, in upgrade state too.
            for (int i = 0; i < Main.instance.Grade.Count; i++)
            {
                if (getCurrentHeroTile()._type1 == Main.instance.Grade[i])
                {
                    getCurrentHeroTile().characterData.life += Main.instance.AddLife[i];
                    getCurrentHeroTile().characterData.defense += Main.instance.AddDefense[i];
                    getCurrentHeroTile().characterData.attack += Main.instance.AddAttack[i];
                }
            }
            _page.SetKills(UiGame.Instances.player.Kills);
            // At 20, 40 or 60 kills and so on a boss is wanted: bossOn becomes 1000000 plus the
            // level, but only raised, never lowered. 40 kills give 1000001; 60 kills give 1000002.
            int nextMonsterBossLevel = NextEnemyBossLevelBasedOnKills();
            if (nextMonsterBossLevel >= 1)
            {
                int bossOn = 1000000 + nextMonsterBossLevel;
                if (GenericProgressData.Instance.currentGameSession.bossOn < bossOn)
                {
                    GenericProgressData.Instance.currentGameSession.bossOn = bossOn;
                }
            }

            TutoManager.instance.RequestShowTutoEndOfTurn(TutoType.EnemyDead, _page.GetKillCounterNode(), Vector2.zero, null, null, 25f);

        }
        return true;
    }

    /// <summary>
    /// Parses the page label texts into the player record; each label must hold an integer, since
    /// int.Parse throws FormatException otherwise.
    /// </summary>
    public void SaveData()
    {
        UiGame.Instances.player.SilverSum = int.Parse(this.page.SilverText);
        UiGame.Instances.player.ContributionSum = int.Parse(this._page.ContributionText);
        UiGame.Instances.player.PropAddBloodDefenseNum = int.Parse(this._page.BloodDefenseText);
        UiGame.Instances.player.PropAddAttackNum = int.Parse(this._page.AttackText);
        UiGame.Instances.player.RumorNumber = int.Parse(this._page.RumorText);
        UiGame.Instances.player.PropInNightAttackNum = int.Parse(this._page.NightAttackLableText);
        UiGame.Instances.player.ResurrectionNum = int.Parse(this._page.ResurrectionText);
        UiGame.Instances.player.GradeName = this._page.GradeNameText;
    }

    /// <summary>
    /// Called every frame. It first feeds tiles into lines that are ready, then lands tiles that
    /// are close to their goal (merging them and queuing their fights), and finally decides whether
    /// the session is over, starting fights one at a time.
    /// </summary>
    protected void CheckNextSwipingGridTiles()
    {
        if (this._swipingGrid)
        {
            int borderIndex;
            int borderCount = this.TILE_BROWSE_BORDER_COUNT[this._swipingDir];
            bool areDone = true;
            areDone = this._swipingTiles.Count <= 0;
            //add some tiles in the grid
            for (borderIndex = 0; borderIndex < borderCount; borderIndex++)
            {
                // Finished lines are skipped; null and tile slots are handled per swipe mode.
                if (this._swipingTileLines[borderIndex] != NoMoreSwipeTile)
                {
                    // Threes mode moves each tile one cell and browses the same line again in the
                    // same frame (borderIndex-- repeats it) until nothing moves, so all lines are
                    // filled at once.
                    if (Config.SWIPE_MODE_THREES)
                    {
                        GridTile swipeTile = SwipeOneTileInGridLine(borderIndex, _swipingDir);
                        if (swipeTile != null)
                        {
                            this._swipingTileLines[borderIndex] = swipeTile;
                            this._swipingTiles.Add(swipeTile);
                            borderIndex--;
                        }
                        else
                        {
                            this._swipingTileLines[borderIndex] = NoMoreSwipeTile;
                        }
                    }
                    else if (_swipingTileLines[borderIndex] == null)
                    {
                        GridTile swipeTile = SwipeOneTileInGridLine(borderIndex, _swipingDir);
                        // some tiles moved in a swiped line, now keep sliding tiles in the line
                        if (swipeTile != null)
                        {
                            this._swipingTileLines[borderIndex] = swipeTile;
                            this._swipingTiles.Add(swipeTile);
                        }
                        // nothing more to slide in the line
                        else
                        {
                            this._swipingTileLines[borderIndex] = NoMoreSwipeTile;
                        }
                    }
                }
            }
            bool didMerge = false;
            areDone = this._swipingTiles.Count <= 0;
            // Walks backwards so RemoveAt does not skip the next entry.
            for (borderIndex = this._swipingTiles.Count; borderIndex-- > 0;)
            {
                GridTile swipingTile = this._swipingTiles[borderIndex];
                // Landing point: the tile counts as arrived once it is not far from its goal.
                if (swipingTile.IsNotFarFromGoal())
                {
                    //if tile has a tile to merge with, merge with it
                    if (swipingTile.tileToMergeWith != null)
                    {
                        // The night-attack flag goes into the first merge of the session and is
                        // then cleared.
                        if (IsNightAttack)
                        {
                            swipingTile.isNightAttack = true;
                        }
                        swipingTile.Merge(swipingTile.tileToMergeWith, IsNightAttack);
                        //only the mergingTile remains
                        swipingTile.tileToMergeWith.Remove();
                        IsNightAttack = false;

                        // At night PeaceTimePanelDone runs again with the flag now cleared, which
                        // puts walls protection back on every character.
                        if (_dayCountdown < 0 && !IsNightAttack)
                        {
                            PeaceTimePanelDone();
                        }
                    }
                    //if tile has a tile to fight with, let's fight
                    if (swipingTile.tileToFightWith != null)
                    {
                        AddFightingTiles(swipingTile, swipingTile.tileToFightWith, this._swipingDir);
                    }
                    this._swipingTiles.RemoveAt(borderIndex);
                    // Frees the line slot so that line can slide its next tile on a later frame.
                    if (!Config.SWIPE_MODE_THREES)
                    {
                        for (int b = 0; b < borderCount; b++)
                        {
                            if (this._swipingTileLines[b] == swipingTile)
                            {
                                this._swipingTileLines[b] = null;
                            }
                        }
                    }
                    // Marks a frame with a landing; fights wait for a frame with none.
                    didMerge = true;
                }
                else
                {
                    // A merging tile plays its merge sound once, when it first gets close enough.
                    if (swipingTile.soundToPlayBeforeReachingGoal != null && swipingTile.IsCloseEnoughFromGoalForPlayingSound())
                    {
                        FSoundManager.PlaySound(swipingTile.soundToPlayBeforeReachingGoal, 0.35f);
                        swipingTile.soundToPlayBeforeReachingGoal = null;
                    }
                }
            }
            // The session can only end with no tile moving and every line finished.
            if (areDone)
            {
                for (int u = 0; u < borderCount; u++)
                {
                    if (this._swipingTileLines[u] != NoMoreSwipeTile)
                    {
                        areDone = false;
                        break;
                    }
                }
            }
            // A playing fight keeps the session open; queued fights also keep it open and the next
            // one starts on a frame without a landing.
            if (this._pendingFight != null)
            {
                areDone = false;
            }
            else
            {
                // Starting a fight clears the night-attack flag and, at night, restores walls
                // protection the same way as after a merge.
                if (this._fightingTiles.Count > 0)
                {
                    areDone = false;
                    if (!didMerge)
                    {
                        this.ProceedNextFight();
                        IsNightAttack = false;
                        if (_dayCountdown < 0 && !IsNightAttack)
                        {
                            PeaceTimePanelDone();
                        }
                    }
                }
            }
            // Closing the flag before the callback lets the callback open a new session (for
            // example the new tile drop).
            if (areDone)
            {
                _swipingGrid = false;
                DoSwipeGridDoneAction();
            }
        }
    }

    /// <summary>
    /// Moves the tile out of the grid to the current page at the same screen position, spins a
    /// character's sprite a full turn (its sign from dir.x) over 2.5 s, and flings the tile along
    /// dir. After 0.4 s DeathAnimDone continues.
    /// </summary>
    protected void DeathAnim(GridTile tile, Vector2 dir, bool highSpeed)
    {
        Vector2 pos = tile.LocalToGlobal(Vector2.zero);
        tile.RemoveFromContainer();
        tile.SetPosition(pos);
        Main.instance.currentPage.AddChild(tile);

        var characterTile = tile as CharacterTile;
        if (characterTile != null)
        {
            characterTile.character.sprite.rotation = 0;
            // Negative x or zero spins -360 degrees, positive x spins 360.
            var config = new GoTweenConfig().floatProp("rotation",  dir.x <=0 ? -360 : 360, false);
            config.easeType = GoEaseType.QuadOut;
            Go.to(characterTile.character.sprite, 2.5f, config);
            characterTile.WillDie();
        }
        // The screen wave is stronger for high-speed deaths: 0.033 instead of 0.013.
        WaveExploPostProcessing.Get().StartIt(tile.LocalToGlobal(Vector2.zero), !highSpeed ? 0.013f : 0.033f, 0.6f, 0.25f);
        tile.ExpulseBg(dir, highSpeed);
        tile.UnlimitMove();
        tile.SlowMotion();
        // Fling speed is 25000 for high-speed deaths and 18000 otherwise, scaled by each component
        // of dir.
        float speed = !highSpeed ? 18000 : 25000;
        tile.SmallMoveAddSpeed(dir.x * speed, dir.y * speed, true);
        FxGameUtils.DeathImpact(tile, dir);
        Futile.instance.StartDelayedCallback(new System.Action<object>(DeathAnimDone), tile, 0.4f);
    }

    /// <summary>
    /// Grows the tile by 1.4, fades it out over 0.15 s with a scale wobble at half that duration,
    /// then removes it in DeathAnimFadeOutDone.
    /// </summary>
    protected void DeathAnimDone(object tileObject)
    {
        GridTile tile = tileObject as GridTile;
        tile.scale *= 1.4f;
        float fadeOutDuration = 0.15f;
        FxUtils.FadeOut(tile, fadeOutDuration);
        FxUtils.OscilScale(tile, fadeOutDuration * 0.5f, 0.5f, 0.5f);
        Futile.instance.StartDelayedCallback(new System.Action<object>(DeathAnimFadeOutDone), tile, fadeOutDuration);
    }

    protected void DeathAnimFadeOutDone(object tileObject)
    {
        GridTile tile = tileObject as GridTile;
        FxUtils.CancelActions(tile);
        tile.Remove();
    }

    /// <summary>
    /// The end-of-turn pass. It returns early while queued actions remain, then ticks tiles and the
    /// day/night cycle, resets the enemy countdown when needed, updates warnings, counts the turn,
    /// asks for tutorials, and finally ends the turn now or after a 0.5 s delay.
    /// </summary>
    protected void DelayedEndOfTurn(object firstTurnObject)
    {
        // Unboxed from the delayed callback's argument; nextPlayer reads it.
        _endOfTurnfirstTurn = (bool)firstTurnObject;
        // A queued action ran: the rest of this pass waits until that action calls EndOfTurn
        // again.
        if (!CheckBeforeEndOfTurnActions())
        {
            foreach (GridTile tile in _tiles)
            {
                if (tile != null)
                {
                    tile.EndOfTurn();
                }
            }
            // Daytime (_dayCountdown 0 or more) counts down one per turn outside threes mode;
            // dropping below 0 starts the night through PeaceTime. At night, a board where nothing
            // can move, merge or fight starts a new day through WarTime.
            if (_dayCountdown >= 0)
            {
                if (!Config.SWIPE_MODE_THREES)
                {
                    _dayCountdown -= 1;
                    if (_dayCountdown < 0)
                    {
                        PeaceTime();
                    }
                }
            }
            else
            {
                if (IsGridFull())
                {
                    WarTime();
                }
            }
            UpdateDayNightProgress();
            // A parked enemy countdown (above 100) is reset during the day when the day has just
            // started (countdown equal to maxDayCount, marked as first turn of war time) or when
            // it holds int.MaxValue. After WarTime sets 25 of 25, the countdown parked at
            // int.MaxValue - 1 overnight is reset here.
            if (((_enemyCountdown > 100) && 
                 (_dayCountdown >= 0)) && 
                (
                 (GenericProgressData.Instance.currentGameSession.maxDayCount == _dayCountdown) || 
                 (_enemyCountdown == int.MaxValue))
                )
            {
                ResetEnemycountDown(GenericProgressData.Instance.currentGameSession.maxDayCount == _dayCountdown, 0);
            }
            UpdateWarning();
            var currentGameSession = GenericProgressData.Instance.currentGameSession;
            currentGameSession.turns++;
            // The MaxLifePotion tutorial is asked for on the first health tile whose
            // ImproveMaxLifeLevel is 0 or more; the loop then stops.
            foreach (GridTile tile in _tiles)
            {
                if (tile != null)
                {
                    HealthTile healthTile = tile as HealthTile;
                    if (healthTile != null)
                    {
                        if (healthTile.ImproveMaxLifeLevel() >= 0)
                        {
                            TutoManager.instance.RequestShowTutoEndOfTurn(TutoType.MaxLifePotion, tile, Vector2.zero, null, null, 30f);
                            break;
                        }
                    }
                }
            }
            // Asked for once three or more enemies are on the board.
            if (!TutoManager.instance.IsTutoAlreadyShown(TutoType.Overwhelm) && EnemiesCount() >= 3)
            {
                TutoManager.instance.RequestShowTutoEndOfTurn(TutoType.Overwhelm, null, Vector2.zero, null, null, 50f);
            }
            // When the current hero is hurt, the PickFood tutorial points at the first health tile
            // whose ImproveMaxLifeLevel is negative; healthTile is set back to null for the
            // others, so it stays null if no such tile exists.
            if (!TutoManager.instance.IsTutoAlreadyShown(TutoType.PickFood) && !getCurrentHeroTile().characterData.IsFullHealth())
            {

                // Needs a current hero: getCurrentHeroTile() is dereferenced in the condition
                // above.
                HealthTile healthTile = null;
                foreach (GridTile tile in _tiles)
                {
                    healthTile = tile as HealthTile;
                    if (healthTile != null)
                    {
                        if (healthTile.ImproveMaxLifeLevel() < 0)
                            break;
                        healthTile = null;
                    }
                }
                if (healthTile != null)
                {
                    TutoManager.instance.RequestShowTutoEndOfTurn(TutoType.PickFood, healthTile, Vector2.zero, null, null, 30f);
                }
            }
            // A popup on screen ends the turn at once; a tutorial that TutoManager.EndOfTurn
            // reports as shown gets 0.5 s first.
            if (_page.IsLosangeShown())
            {
                TurnPendingOver( );
            }
            else
            {
                if (TutoManager.instance.EndOfTurn())
                {
                  
                    Futile.instance.StartDelayedCallback(new System.Action(TurnPendingOver), 0.5f);
                }
                else
                {
                    TurnPendingOver();
                }
            }

        }
    }

    protected void DoSwipeGridDoneAction()
    {
        if (_swipeGridDoneAction != null)
        {
            this._swipeGridDoneAction(this._swipingDir);
        }
    }

    /// <summary>
    /// Defers the end of turn by 0.05 s; the boxed bool says whether this is the first turn.
    /// </summary>
    protected void EndOfTurn(object firstTurnObject)
    {
        Futile.instance.StartDelayedCallback(new System.Action<object>(DelayedEndOfTurn), firstTurnObject, 0.05f);
    }

    protected void EndOfTurnNotFirstTurn()
    {
        EndOfTurn(false);
    }

    /// <summary>
    /// Counts character tiles that are not in _heroTiles; needs _heroTiles to exist.
    /// </summary>
    protected int EnemiesCount()
    {
        int count = 0;
        foreach (GridTile tile in this._tiles)
        {
            if (tile is CharacterTile && !isAHero(tile))
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Lets the next queued fight start on a later frame.
    /// </summary>
    protected void FightOver()
    {
        this._pendingFight = null;
    }

    /// <summary>
    /// Callback after the first hero lands. In 2-player mode it drops a second hero with slot
    /// param0 1 and comes back through FirstTurnDone; otherwise it goes there directly.
    /// </summary>
    public void FirstHeroAdded(int dir)
    {
        if (GenericProgressData.Instance.currentGameSession.is2PMode())
        {
            CharacterTile tile = new CharacterTile(this, -1, -1);
            if (!this.UpgradeState)
            {
                if (UiGame.Instances.player.Grade != 0)
                {
                    tile.InitType(UiGame.Instances.player.Grade); 
                }
                else
                {
                    tile.InitType(1);
                }
                this._page.ContributionText = UiGame.Instances.player.ContributionSum.ToString();
                this._page.SilverText = UiGame.Instances.player.SilverSum.ToString();
                UiGame.Instances.player.ContributionSum = int.Parse(this._page.ContributionText);
                UiGame.Instances.player.SilverSum = int.Parse(this._page.SilverText);
                for (int i = 0; i < Main.instance.ID.Count; i++)
                {
                    if (tile.type1 == Main.instance.ID[i])
                    {
                        UiGame.Instances.player.Grade = Main.instance.ID[i];
                        this._page.GradeNameText = Main.instance.Name[i];
                        UiGame.Instances.player.GradeName = this._page.GradeNameText;
                        Debug.Log(this._page.GradeNameText);
                    }
                }
            }
            else
            {
                tile.InitType(1);
            }
         
            tile.param0 = 1;
            // Shifts the direction index by two with wrap: 0 gives 2, 1 gives 3, 3 gives 1, so
            // LEFT_RIGHT becomes BOTTOM_TOP and the second hero enters from another edge than the
            // first.
            int oppositeDir = dir + 2;
            if (oppositeDir >= 4)
            {
                oppositeDir -= 4;
            }
            // The hero is added to _heroTiles right after the drop starts, so it is a hero for
            // every check made while it falls.
            AddNewTileInTheBoard(tile, oppositeDir, new System.Action<int>(FirstTurnDone), null);
            this._heroTiles.Add(tile);
        }
        else
        {
            FirstTurnDone(dir);
        }
    }

    /// <summary>
    /// Sets up a fresh game: a first day of 31 turns, an enemy countdown computed before any hero
    /// exists, and a pending turn. The first hero is dropped 0.65 s later.
    /// </summary>
    protected void FirstTurn()
    {
        // NewDay(true) gives 25 * 1.25 = 31.25, stored as 31.
        NewDay(true);
        this._gameover = false;
        ResetEnemycountDown(true, 0);
        StartOfTurn();
        // _turnPending is already true from StartOfTurn, so swipes are ignored until the hero
        // chain finishes the first turn.
        Futile.instance.StartDelayedCallback(new System.Action(FirstTurnDelayed), 0.65f);
    }

    /// <summary>
    /// Creates the hero list and the first hero (slot 0) and drops it from a random direction;
    /// FirstHeroAdded continues the chain.
    /// </summary>
    protected void FirstTurnDelayed()
    {
        GenericProgressData.Instance.currentGameSession.currentHeroIndex = 0;
        this._heroTiles = new List<CharacterTile>();
        CharacterTile tile = new CharacterTile(this, -1, -1);
        if (!this.UpgradeState)
        {
            // With startAtSavedGrade the hero starts at the saved grade's type1; both Mode cases
            // start at type1 1.
            if (Main.instance.startAtSavedGrade)
            {
                tile.InitType(UiGame.Instances.player.Grade);
            }
            else if (UiGame.Instances.player.Mode)
            {
                tile.InitType(1);
            }
            else if (!UiGame.Instances.player.Mode)
            {
                tile.InitType(1);
            }
            this._page.ContributionText = UiGame.Instances.player.ContributionSum.ToString();
            this._page.SilverText = UiGame.Instances.player.SilverSum.ToString();
           
            UiGame.Instances.player.ContributionSum = int.Parse(this._page.ContributionText);
            UiGame.Instances.player.SilverSum = int.Parse(this._page.SilverText);
            for (int i = 0; i < Main.instance.ID.Count; i++)
            {
                if (Main.instance.ID[i] == tile.type1)
                {
                    this._page.GradeNameText = Main.instance.Name[i].ToString();
                    UiGame.Instances.player.Grade = tile.type1;
                    UiGame.Instances.player.GradeName = this._page.GradeNameText;
                }
            }
        }
        else
        {
            tile.InitType(1);
        }
        // param0 is the hero's slot, compared with currentHeroIndex in ShowCurrentPlayer and used
        // to order heroes in LogAgain.
        tile.param0 = 0;
        int startDir = RXRandom.Int(4);
        AddNewTileInTheBoard(tile, startDir, new System.Action<int>(FirstHeroAdded), null);
        this._heroTiles.Add(tile);
    }

    /// <summary>
    /// Runs any test drops, then ends the first turn with the first-turn flag set.
    /// </summary>
    protected void FirstTurnDone(int dir)
    {
        if (!FirstTurnTests(dir))
        {
            EndOfTurn(true);
        }
    }

    private bool FirstTurnTests(int dir)
    {
        if (this._testCoutdown > 0)
        {
            CharacterTile testTile = new CharacterTile(this, -1, -1);
            testTile.InitType(1000);
            AddNewTileInTheBoard(testTile, dir, new System.Action<int>(FirstTurnDone), null);
            this._testCoutdown -= 1;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Food value 16 queues the food4 popup and 32 the food5 popup; other values queue nothing.
    /// ShieldAchievement works the same way, WeaponAchievement uses 32 and 64.
    /// </summary>
    public void FoodAchievement(int val)
    {
        if (val == 16)
        {
            AddEndOfTurnAction(AchievementFood4);
        }
        else if (val == 32)
        {
            AddEndOfTurnAction(AchievementFood5);
        }
    }

    /// <summary>
    /// Null before any hero exists or when the list is empty; otherwise currentHeroIndex must be
    /// below the list count, which nextPlayer and FirstTurnDelayed keep.
    /// </summary>
    public CharacterTile getCurrentHeroTile()
    {
        if (_heroTiles == null)
        {
            return null;
        }
        if (_heroTiles.Count == 0)
        {
            return null;
        }
        return _heroTiles[GenericProgressData.Instance.currentGameSession.currentHeroIndex];
    }

    /// <summary>
    /// Returns null both off the board and for an empty cell.
    /// </summary>
    protected GridTile GetGridTile(TileCoords coords)
    {
        if (IsInGrid(coords))
        {
            return GetGridTileNoCheck(coords);
        }
        return null;
    }

    /// <summary>
    /// isInDir tells an off-board neighbour (false) from an empty cell (true with null), which both
    /// return null.
    /// </summary>
    protected GridTile GetGridTileNeighbour(GridTile tile, int dir, out bool isInDir)
    {
        TileCoords neighbourCoords = new TileCoords(tile);
        neighbourCoords.Add(TILE_DEEP_INC[dir]);
        isInDir = IsInGrid(neighbourCoords);
        if (isInDir)
        {
            return GetGridTileNoCheck(neighbourCoords);
        }
        return null;
    }

    /// <summary>
    /// Caller guarantees coords are on the board; no bounds check.
    /// </summary>
    protected GridTile GetGridTileNoCheck(TileCoords coords)
    {
        return this._tiles[(coords.r * this._columns) + coords.c];
    }

    /// <summary>
    /// Picks a regular item: an attack tile with a probability that depends on the hero's attack
    /// and the enemy count, capped at 0.5; otherwise defense or health with equal chance. A hero
    /// with attack 6 and four enemies gives 0.28 + 0.225 = 0.505, capped to 0.5, so 50 % attack, 25
    /// % defense, 25 % health.
    /// </summary>
    protected GridTile GetRegularNewTile()
    {
        float weaponProbability;
        if (getCurrentHeroTile() == null)
        {
            weaponProbability = 0.4f;
        }
        else
        {
            if (getCurrentHeroTile().characterData.attack > 4)
            {
                weaponProbability = 0.28f;
            }
            else
            {
                if (getCurrentHeroTile().characterData.attack > 8)
                {
                    weaponProbability = 0.16f;
                }
                else
                {
                    if (getCurrentHeroTile().characterData.attack > 16)
                    {
                        weaponProbability = 0.09f;
                    }
                    else
                    {
                        weaponProbability = 0.4f;
                    }
                }
            }
        }
        // Enemy pressure raises the attack chance: 3 enemies add 0.175, 4 add 0.225, 5 add 0.275,
        // 6 or more add 0.325.
        int enemiesCount = EnemiesCount();
        if (enemiesCount >= 3)
        {
            if (enemiesCount == 3)
            {
                weaponProbability += 0.175f;
            }
            else
            {
                if (enemiesCount == 4)
                {
                    weaponProbability += 0.225f;
                }
                else
                {
                    if (enemiesCount == 5)
                    {
                        weaponProbability += 0.275f;
                    }
                    else
                    {
                        weaponProbability += 0.325f;
                    }
                }
            }
        }
        if (weaponProbability > 0.5f)
        {
            weaponProbability = 0.5f;
        }
        if (RXRandom.Float() < weaponProbability)
        {
            return new AttackTile(this, -1, -1);
        }
        // A second independent draw splits the rest between defense and health.
        if (RXRandom.Float() < 0.5f)
        {
            return new DefenseTile(this, -1, -1);
        }
        return new HealthTile(this, -1, -1);
    }

    /// <summary>
    /// First hero in slot order that is not dead, or null.
    /// </summary>
    public CharacterTile GetRemainingHero()
    {
        if (this._heroTiles != null)
        {
            foreach (CharacterTile tile in this._heroTiles)
            {
                if (!tile.characterData.IsDead())
                {
                    return tile;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Walks from the tile one step at a time in the swipe direction and returns the farthest cell
    /// it may move to, or null if it cannot move. Cells where CanMergeOnTile holds are accepted; an
    /// empty one lets the walk continue, a real partner is the last accepted. The first refused
    /// cell ends the walk and, if the tile can fight its occupant, returns that as tileToFight.
    /// </summary>
    protected TileCoords GetSwipeTileCoordsInTheBoard(GridTile tile, int dir, out GridTile tileToFight)
    {
        tileToFight = null;
        TileCoords coordsInc = TILE_DEEP_INC[dir];
        int deepCount = this.TILE_BROWSE_DEEP_COUNT[dir];
        TileCoords neighbourCoords = new TileCoords(tile);
        TileCoords mergeCoords = new TileCoords(-1, -1);
        bool hasMergeTile = false;
        if (Config.SWIPE_MODE_THREES)
        {
            deepCount = 1;
        }
        // Example for LEFT_RIGHT with the tile at column 0, columns 1 and 2 empty and a fightable
        // enemy at 3: columns 1 and 2 are accepted, column 3 sets tileToFight, and column 2 is
        // returned.
        for (int index = 0; index < deepCount; index += 1)
        {
            neighbourCoords.Add(coordsInc);
            if (IsInGrid(neighbourCoords))
            {
                GridTile neighbourTile = GetGridTileNoCheck(neighbourCoords);
                if (!hasMergeTile && tile.CanMergeOnTile(neighbourTile, false, IsRumor, IsNightAttack))
                {
                    mergeCoords.Copy(neighbourCoords);
                    if (neighbourTile != null)
                    {
                        hasMergeTile = true;
                    }
                }
                else
                {
                    if (tile.CanFightWithTile(neighbourTile))
                    {
                        tileToFight = neighbourTile;
                    }
                    break;
                }
            }
        }
        // mergeCoords stays at -1, -1 when no step was accepted.
        if (mergeCoords.c >= 0)
        {
            return mergeCoords;
        }
        return null;
    }

    /// <summary>
    /// Passes the current sine to each tile, then advances the phase by deltaTime times
    /// _breathSpeed.
    /// </summary>
    protected void GridBreath()
    {
        float sine = Mathf.Sin(this._breathAngle);
        foreach (GridTile tile in this._tiles)
        {
            if (tile != null)
            {
                tile.Breath(sine);
            }
        }
        this._breathAngle += Time.deltaTime * _breathSpeed;
    }

    /// <summary>
    /// HandleUpdate only runs while the grid is on stage; HandleRemovedFromStage unsubscribes it.
    /// </summary>
    public override void HandleAddedToStage()
    {
        Futile.instance.SignalUpdate += HandleUpdate;
        base.HandleAddedToStage();
    }

    /// <summary>
    /// The riposte: the defender tile1 now tweens toward the attacker tile0.
    /// </summary>
    protected void HandleFlightRiposte()
    {
        TileFightGo(this._pendingFight.tile1, this._pendingFight.tile0, new System.Action<AbstractGoTween>(HandleTile1FightArrived));
    }

    public override void HandleRemovedFromStage()
    {
        Futile.instance.SignalUpdate -= HandleUpdate;
        base.HandleRemovedFromStage();
    }

    /// <summary>
    /// Brings a dead hero back at the cell saved by CheckDead, with the saved grade as type1,
    /// dropped from direction 0. FirstHeroAdded follows, so in 2-player mode a second hero is
    /// dropped too.
    /// </summary>
    public void ResurrectionBtn()
    {
        this._gameover = false;
        this._heroTiles = new List<CharacterTile>();
        CharacterTile tile = new CharacterTile(this, -1, -1);

        // r and c are preset from the player record; AddNewTileInTheBoard lands on them when
        // IsResurrection is set.
        var player = UiGame.Instances.player;
        tile.r = player.R;
        tile.c = player.C;
        if (!this.UpgradeState)
        {
            tile.InitType(player.Grade);
        }
        else
        {
            tile.InitType(player.Grade);
        }
        tile.param0 = 0;
        int startDir = 0;
        AddNewTileInTheBoard(tile, startDir, new System.Action<int>(FirstHeroAdded), null);
        this._heroTiles.Add(tile);
        Main.instance.Newlist.Clear();
        // Clearing Newlist forgets the saved death cell; ResurrectionSign stays set until a good
        // guy dies again.
        ResurrectionSign = true;
        UiGame.Instance.Resurrections.SetActive(false);
    }

    /// <summary>
    /// Consumed by the next fight or swipe step that reads it (see the fight handlers and
    /// ProceedNextFight).
    /// </summary>
    public void Rumor()
    {
        this.IsRumor = true;
    }

    /// <summary>
    /// Only has an effect at night: it sets the flag and PeaceTimePanelDone then drops walls
    /// protection from every character.
    /// </summary>
    public void NightAttack()
    {
        if (_dayCountdown < 0)
        {
            IsNightAttack = true;
            PeaceTimePanelDone();
        }
    }

    /// <summary>
    /// Does nothing unless IsAddBloodDefenses was set; it applies Heal(5) and ImproveDefenseTo(5)
    /// to the current hero once and clears the flag. A current hero must exist.
    /// </summary>
    public void AddBloodDefenses()
    {
        if (this.IsAddBloodDefenses)
        {
            this.getCurrentHeroTile().characterData.Heal(5);
            this.getCurrentHeroTile().characterData.ImproveDefenseTo(5);
            this.getCurrentHeroTile().character.UpdateStatus();
            IsAddBloodDefenses = false;
        }
    }

    /// <summary>
    /// Same one-shot pattern as AddBloodDefenses for ImproveAttackTo(5).
    /// </summary>
    public void AddAttacks()
    {
        if (this.IsAddAttacks)
        {
            this.getCurrentHeroTile().characterData.ImproveAttackTo(5);
            this.getCurrentHeroTile().character.UpdateStatus();
            IsAddAttacks = false;
        }
    }

    /// <summary>
    /// The attacker has reached three quarters of the way to the defender. It shakes the grid,
    /// sends the attacker back to its cell with a recoil opposite _fightGoDir, applies the blow,
    /// pushes the defender along _fightGoDir, and then ends the fight on a kill or schedules the
    /// riposte 0.2 s later.
    /// </summary>
    protected void HandleTile0FightArrived(AbstractGoTween tween)
    {
        CancelShakes();
        ShakeUtil.Go(this, 0.15f, 4f);
        this._pendingFight.tile0.character.SetFightElement(0.5f);
        this._pendingFight.tile0.ResetSpeed();
        this._pendingFight.tile0.GoTo(this._pendingFight.tile0.r, this._pendingFight.tile0.c, true, -2);
        this._pendingFight.tile0.SmallMoveAddSpeed(-this._fightGoDir.x * 400f, -this._fightGoDir.y * 400f, false);
        // With IsRumor set and a defender of type1 below 19, AttackEnemy is skipped: the defender
        // is only refreshed and pushed, and the flag is used up.
        if (this._pendingFight.tile1.type1 < 19 && IsRumor)
        {
            this._pendingFight.tile0.character.UpdateStatus();
            this._pendingFight.tile1.character.UpdateStatus();
            this._pendingFight.tile1.SmallMoveAddSpeed(this._fightGoDir.x * 400f, this._fightGoDir.y * 400f, true);
            if (this._pendingFight.tile0 == getCurrentHeroTile())
            {
                if (getCurrentHeroTile().characterData.attack >= 2)
                {
                    TutoManager.instance.RequestShowTutoEndOfTurn(TutoType.Attack, getCurrentHeroTile().character.status.attackLabel, new Vector2(Config.tileSize * 0.1f, Config.tileSize * 0.16f), null, null, 20f);
                }
            }
            // High-speed death for a kill by the attacker.
            if (CheckDead(this._pendingFight.tile1, this._fightGoDir, true))
            {
                FightOver();
            }
            else
            {
                Futile.instance.StartDelayedCallback(new System.Action(HandleFlightRiposte), 0.2f);
            }
            IsRumor = false;
        }
        else
        {
            // AttackEnemy receives IsRumor too, and the flag stays set in this branch.
            this._pendingFight.tile0.characterData.AttackEnemy(this._pendingFight.tile1.characterData, this._pendingFight.tile1, IsRumor);
            this._pendingFight.tile0.character.UpdateStatus();
            this._pendingFight.tile1.character.UpdateStatus();
            this._pendingFight.tile1.SmallMoveAddSpeed(this._fightGoDir.x * 400f, this._fightGoDir.y * 400f, true);
            if (this._pendingFight.tile0 == getCurrentHeroTile())
            {
                if (getCurrentHeroTile().characterData.attack >= 2)
                {
                    TutoManager.instance.RequestShowTutoEndOfTurn(TutoType.Attack, getCurrentHeroTile().character.status.attackLabel, new Vector2(Config.tileSize * 0.1f, Config.tileSize * 0.16f), null, null, 20f);
                }
            }
            if (CheckDead(this._pendingFight.tile1, this._fightGoDir, true))
            {
                FightOver();
            }
            else
            {
                Futile.instance.StartDelayedCallback(new System.Action(HandleFlightRiposte), 0.2f);
            }
        }
    }

    /// <summary>
    /// The riposte has arrived. If the original attacker merged during the fight, the fight
    /// switches to the tile it merged into before the counter-blow is applied; the fight ends here
    /// whatever the result.
    /// </summary>
    protected void HandleTile1FightArrived(AbstractGoTween tween)
    {
        CancelShakes();
        ShakeUtil.Go(this, 0.15f, 4f);
        // mergedIntoTile is followed one level only.
        if (this._pendingFight.tile0.mergedIntoTile != null)
        {
            this._pendingFight.tile0 = this._pendingFight.tile0.mergedIntoTile as CharacterTile;
        }
        this._pendingFight.tile1.character.SetFightElement(0.5f);
        this._pendingFight.tile1.ResetSpeed();
        this._pendingFight.tile1.GoTo(this._pendingFight.tile1.r, this._pendingFight.tile1.c, true, -2);
        this._pendingFight.tile1.SmallMoveAddSpeed(-this._fightGoDir.x * 400f, -this._fightGoDir.y * 400f, false);
        // With IsRumor set and an attacker of type1 below 19, the counter-blow is skipped and the
        // flag is used up.
        if (IsRumor && this._pendingFight.tile0.type1 < 19)
        {
            this._pendingFight.tile1.character.UpdateStatus();
            this._pendingFight.tile0.character.UpdateStatus();
            this._pendingFight.tile0.SmallMoveAddSpeed(this._fightGoDir.x * 400f, this._fightGoDir.y * 400f, true);
            CheckDead(this._pendingFight.tile0, this._fightGoDir, false);
            if (this._pendingFight.tile1 == getCurrentHeroTile())
            {
                if (getCurrentHeroTile().characterData.attack >= 2)
                {
                    TutoManager.instance.RequestShowTutoEndOfTurn(TutoType.Attack, getCurrentHeroTile().character.status.attackLabel, new Vector2(Config.tileSize * 0.1f, Config.tileSize * 0.16f), null, null, 20f);
                }
            }
            FightOver();
            IsRumor = false;
        }
        else
        {
            this._pendingFight.tile1.characterData.AttackEnemy(this._pendingFight.tile0.characterData, this._pendingFight.tile0, IsRumor);
            this._pendingFight.tile1.character.UpdateStatus();
            this._pendingFight.tile0.character.UpdateStatus();
            // After the counter-blow, a type1 below 18 with fewer than 4 life left on either side
            // (the defender checked first) shows the rumor advertisement.
            if (this._pendingFight.tile1.type1 < 18)
            {
                if (this._pendingFight.tile1.characterData.remainingLife < 4)
                {
                    UiGame.Instances.ShowAdvertisementRumor();
                }
            }
            else
            {
                if (this._pendingFight.tile0.type1 < 18)
                {
                    if (this._pendingFight.tile0.characterData.remainingLife < 4)
                    {
                        UiGame.Instances.ShowAdvertisementRumor();
                    }
                }
            }
            this._pendingFight.tile0.SmallMoveAddSpeed(this._fightGoDir.x * 400f, this._fightGoDir.y * 400f, true);
            // Low-speed death for a kill by the riposte.
            CheckDead(this._pendingFight.tile0, this._fightGoDir, false);
            if (this._pendingFight.tile1 == getCurrentHeroTile())
            {
                if (getCurrentHeroTile().characterData.attack >= 2)
                {
                    TutoManager.instance.RequestShowTutoEndOfTurn(TutoType.Attack, getCurrentHeroTile().character.status.attackLabel, new Vector2(Config.tileSize * 0.1f, Config.tileSize * 0.16f), null, null, 20f);
                }
            }
            FightOver();
        }
    }

    protected void HandleUpdate()
    {
        // Tracks the session for up to an hour. CanReportMark lets each 300 s mark report once,
        // because SessionSeconds stays on that value for many frames.
        if (SessionTime <= 3600)
        {
            SessionTime += Time.deltaTime;
            SessionSeconds = (int)SessionTime;

            if (!CanReportMark && SessionSeconds > LastReportedSeconds)
            {
                CanReportMark = true;
            }


            if ((SessionSeconds > 0 && SessionSeconds % 300 == 0) && CanReportMark)
            {           
                LastReportedSeconds = SessionSeconds;
                CanReportMark = false;
                // Reports elapsed whole minutes. For example, SessionSeconds = 600 gives "10".
                TapDaqManager.inst.updateEveryDayTask((SessionSeconds / 60).ToString());

            }
        }

        // Stops adding once the value passes 150, so it ends a frame's delta above 150.
        if (PubilcTime < 150)
        {
            PubilcTime += Time.deltaTime;
        }

        // While a prop is active, its timer counts down by frame time and the label shows the
        // whole seconds left (2.7 shows "2"), rebuilt every frame; below zero the label is emptied
        // and the prop ends.
        if (UiGame.Instances.PropTrue)
        {
            UiGame.Instances.PropTime -= Time.deltaTime;
            int PropTime = (int)UiGame.Instances.PropTime;
            if (UiGame.Instances.PropTime >= 0)
            {
                _page.PropTimeText = PropTime.ToString();
               
            }
            _page.RemovePropTime();
            _page.ShowPropTime();
            if (UiGame.Instances.PropTime < 0)
            {
                _page.PropTimeText = string.Empty;
                _page.RemovePropTime();
                _page.ShowPropTime();
                UiGame.Instances.PropTrue = false;
            }
        }

        // Once the ad timer reaches the title-data limit, it and the page's Nums counter go back
        // to 0.
        if (UiGame.Instances.time >= PlayfabManager.titleData.adsTime)
        {
            UiGame.Instances.time = 0;
            _page.Nums = 0;
        }

        // One-shot silver credit: adds CanUpdateSilve to the number shown in the shop's gold
        // label, writes it to the player record, refreshes the page and clears the flag.
        if (UiGame.Instance.CanUpdate)
        {

            int SilverSum = int.Parse(ShopPanel.Instance.glodtext.text);
            SilverSum += UiGame.Instance.CanUpdateSilve;
            ShopPanel.Instance.glodtext.text = SilverSum.ToString();
            UiGame.Instance.player.SilverSum = SilverSum;
            _page.UpdateSilver();
            UiGame.Instance.CanUpdate = false;
        }
        // NumSilve 1, 2 and 3 each show a fixed message in the shop tip text and close the shop;
        // the code is then reset to 0 so the message is shown once.
        if (UiGame.Instance.NumSilve == 1)
        {
            ShopPanel.Instance.TipsText.gameObject.SetActive(true);
            ShopPanel.Instance.TipsText.text = "畅享券不足！";
            ShopPanel.Instance.Colses();
            UiGame.Instance.NumSilve = 0;
        }
        else if (UiGame.Instance.NumSilve == 2)
        {
            ShopPanel.Instance.TipsText.gameObject.SetActive(true);
            ShopPanel.Instance.TipsText.text = "网络错误，请重试！";
            ShopPanel.Instance.Colses();
            UiGame.Instance.NumSilve = 0;
        }
        else if (UiGame.Instance.NumSilve == 3)
        {
            ShopPanel.Instance.TipsText.gameObject.SetActive(true);
            ShopPanel.Instance.TipsText.text = "支付接口暂未开放，敬请期待";
            ShopPanel.Instance.Colses();
            UiGame.Instance.NumSilve = 0;
        }

        // A pending capped reward that is not a merchant item opens the resurrection panel and
        // consumes the reward; on that frame, and on a night-attack request frame, SmallMove and
        // the swipe loop are skipped.
        if (TapDaqManager.inst != null && TapDaqManager.inst.shouldGiveRewardCapped && !TapDaqManager.inst.shouldGiveRewardMerchantItem)
        {
            Main.instance.NotCanOnClick();
            UiGame.Instance.Resurrections.SetActive(true);
            UiGame.Instance.Resurrection();
            TapDaqManager.inst.IsResurrectionVideo = false;
            PubilcTime = 0;
            TapDaqManager.inst.shouldGiveRewardCapped = false;
        }
        else
        {
            if (UiGame.Instance.nightAttackRequested)
            {
                _page.UseNightAttack();
                UiGame.Instance.nightAttackRequested = false;
            }
            else
            {
                SmallMove();
                CheckNextSwipingGridTiles();
            }
        }
    }

    /// <summary>
    /// Opens a swipe session unless one is already open: records direction and callback, fills
    /// every line slot with initLineTile, and empties the moving-tile list, the fight queue and the
    /// pending fight. null slots let every line slide (a player swipe); NoMoreSwipeTile closes them
    /// all (a new-tile drop).
    /// </summary>
    protected void InitSwipingTiles(int dir, System.Action<int> swipeGridDoneAction, GridTile initLineTile = null)
    {
        if (!_swipingGrid)
        {
            this._swipingGrid = true;
            this._swipingDir = dir;
            this._swipeGridDoneAction = swipeGridDoneAction;
            // The slot count follows the direction: rows for horizontal swipes, columns for
            // vertical ones.
            this._swipingTileLines = new GridTile[this.TILE_BROWSE_BORDER_COUNT[dir]];
            for (int index = 0; index < this._swipingTileLines.Length; index += 1)
            {
                this._swipingTileLines[index] = initLineTile;
            }
            this._swipingTiles.Clear();
            this._fightingTiles.Clear();
            this._pendingFight = null;
        }
    }

    /// <summary>
    /// For 3 rows and 4 columns, LEFT_RIGHT starts at (0, 0) with 3 lines of 4 cells, and
    /// BOTTOM_TOP starts at (0, 3) with 4 lines of 3 cells, moving left line by line.
    /// </summary>
    protected void InitTileBrowseStartValues()
    {
        this.TILE_BROWSE_START = new TileCoords[4];
        this.TILE_BROWSE_START[LEFT_RIGHT] = new TileCoords(0, 0);
        this.TILE_BROWSE_START[RIGHT_LEFT] = new TileCoords(this._rows - 1, this._columns - 1);
        this.TILE_BROWSE_START[BOTTOM_TOP] = new TileCoords(0, this._columns - 1);
        this.TILE_BROWSE_START[TOP_BOTTOM] = new TileCoords(this._rows - 1, 0);
        this.TILE_BROWSE_BORDER_COUNT = new int[4];
        this.TILE_BROWSE_BORDER_COUNT[LEFT_RIGHT] = this._rows;
        this.TILE_BROWSE_BORDER_COUNT[RIGHT_LEFT] = this._rows;
        this.TILE_BROWSE_BORDER_COUNT[BOTTOM_TOP] = this._columns;
        this.TILE_BROWSE_BORDER_COUNT[TOP_BOTTOM] = this._columns;
        this.TILE_BROWSE_DEEP_COUNT = new int[4];
        this.TILE_BROWSE_DEEP_COUNT[LEFT_RIGHT] = this._columns;
        this.TILE_BROWSE_DEEP_COUNT[RIGHT_LEFT] = this._columns;
        this.TILE_BROWSE_DEEP_COUNT[BOTTOM_TOP] = this._rows;
        this.TILE_BROWSE_DEEP_COUNT[TOP_BOTTOM] = this._rows;
    }

    /// <summary>
    /// Reference comparison against the hero list; needs _heroTiles to exist.
    /// </summary>
    protected bool isAHero(GridTile tile)
    {
        foreach (CharacterTile hero in this._heroTiles)
        {
            if (tile == hero)
            {
                return true;
            }
        }
        return false;
    }

    public bool IsGameOver()
    {
        return this._gameover;
    }

    /// <summary>
    /// True when no cell is empty and no tile can merge with or fight any neighbour in any of the
    /// four directions; the first empty cell or possible move returns false.
    /// </summary>
    protected bool IsGridFull()
    {
        bool areFull = true;
        foreach (GridTile tile in this._tiles)
        {
            if (tile != null)
            {
                for (int dir = 0; dir < 4; dir += 1)
                {
                    bool isInDir;
                    GridTile neighbour = GetGridTileNeighbour(tile, dir, out isInDir);
                    if (isInDir)
                    {
                        if (tile.CanMergeOnTile(neighbour, false, IsRumor, IsNightAttack))
                        {
                            areFull = false;
                            break;
                        }
                        if (tile.CanFightWithTile(neighbour))
                        {
                            areFull = false;
                            break;
                        }
                    }
                }
            }
            else
            {
                areFull = false;
            }
            if (!areFull)
            {
                return areFull;
            }
        }
        return areFull;
    }

    /// <summary>
    /// Same test for one direction only; Swipe uses it to refuse a swipe that would change nothing.
    /// ResetLineSwiping(true) runs before each check on the tile.
    /// </summary>
    protected bool IsGridFull(int dir)
    {
        bool areFull = true;
        foreach (GridTile tile in this._tiles)
        {
            if (tile != null)
            {
                bool isInDir;
                GridTile neighbour = GetGridTileNeighbour(tile, dir, out isInDir);
                if (isInDir)
                {
                    tile.ResetLineSwiping(true);
                    if (tile.CanMergeOnTile(neighbour, false, IsRumor, IsNightAttack))
                    {
                        return false;
                    }
                    tile.ResetLineSwiping(true);
                    if (tile.CanFightWithTile(neighbour))
                    {
                        return false;
                    }
                }
            }
            else
            {
                areFull = false;
            }
            if (!areFull)
            {
                return areFull;
            }
        }
        return areFull;
    }

    /// <summary>
    /// Valid rows are 0 to _rows - 1 and columns 0 to _columns - 1.
    /// </summary>
    protected bool IsInGrid(TileCoords coords)
    {
        if ((coords.c < 0) || (coords.c >= this._columns))
        {
            return false;
        }
        return (((coords.r >= 0) && (coords.r < this._rows)));
    }

    /// <summary>
    /// True if some moving tile is heading to merge into this one; such a tile is not started as a
    /// fighter yet.
    /// </summary>
    protected bool IsMergingTarget(GridTile tile)
    {
        foreach (GridTile swipingTile in this._swipingTiles)
        {
            if (swipingTile.tileToMergeWith == tile)
            {
                return true;
            }
        }
        return false;
    }

    public void Layout()
    {
        CancelShakes();
    }

    /// <summary>
    /// Passes a bump on to the next tile in dir, with speed 200 along that direction.
    /// </summary>
    public void LimitReached(GridTile tile, int dir)
    {
        bool isInDir;
        GridTile neighbour = GetGridTileNeighbour(tile, dir, out isInDir);
        if (isInDir && (neighbour != null))
        {
            Vector2 dirVector = DIRECTIONS[dir];
            neighbour.SmallMoveAddSpeed(dirVector.x * 200f, dirVector.y * 200f, false);
        }
    }

    /// <summary>
    /// Before the tenth kill, both countdowns are stretched by 1 + 0.05 * (10 - kills), truncated.
    /// With 0 kills the factor is 1.5, so enemy 8 and danger 6 become 12 and 9; with 4 kills it is
    /// 1.3 and 8 becomes 10.
    /// </summary>
    protected void ModulateEnemyDangerCountDown(bool firstTurn)
    {
        if (GenericProgressData.Instance.currentGameSession.kills < 10)
        {
            float modulate = 10.0f - (float)GenericProgressData.Instance.currentGameSession.kills;
            float coef = 1f + 0.5f * modulate / 10f;
            _enemyCountdown = (int)(_enemyCountdown * coef);
            _dangerZoneCountdown = (int)(_dangerZoneCountdown * coef);
        }
    }

    /// <summary>
    /// A day lasts 25 turns, 31 for the very first; maxDayCount keeps the start value as the
    /// denominator of the day progress bar.
    /// </summary>
    protected void NewDay(bool firstTurn = false)
    {
        this._dayCountdown = 25;
        if (firstTurn)
        {
            this._dayCountdown = (int)((float)this._dayCountdown * 1.25f);
        }
        GenericProgressData.Instance.currentGameSession.maxDayCount = this._dayCountdown;
    }

    // Check if next spawned enemy should be a boss
    protected int NextEnemyBossLevelBasedOnKills()
    {
        // Zero kills give 0; a multiple of 60 gives 2 before the multiple-of-20 test, so 120 kills
        // give 2 and 40 give 1.
        int bossLevel = 0;
        if (GenericProgressData.Instance.currentGameSession.kills > 0)
        {
            if (GenericProgressData.Instance.currentGameSession.kills % 60 == 0)
            {
                return 2;
            }
            else if (GenericProgressData.Instance.currentGameSession.kills % 20 == 0)
            {
                bossLevel = 1;
            }
        }
        return bossLevel;
    }

    // Check if next enemy should be a boss
    protected int NextEnemyIsBossLevel()
    {
        // bossOn between 1000 and 999999 marks an announced boss; 1001 gives level 1.
        int bossLevel = 0;
        if (GenericProgressData.Instance.currentGameSession.bossOn >= 1000 && GenericProgressData.Instance.currentGameSession.bossOn < 1000000)
        {
            bossLevel = GenericProgressData.Instance.currentGameSession.bossOn - 1000;
        }
        return bossLevel;
    }

    // Check if next enemy should be a boss
    protected int NextEnemyWantBossLevel(bool basedOnKills = true)
    {
        // bossOn 1000000 or more marks a wanted boss; 1000002 gives level 2.
        int bossLevel = 0;
        if (GenericProgressData.Instance.currentGameSession.bossOn >= 1000000)
        {
            bossLevel = GenericProgressData.Instance.currentGameSession.bossOn - 1000000;
        }
        return bossLevel;
    }

    /// <summary>
    /// Each hero plays three turns before the next one; the first-turn pass is not counted. With
    /// two heroes, turns 1 to 3 belong to slot 0, turns 4 to 6 to slot 1, then slot 0 again.
    /// </summary>
    protected void nextPlayer()
    {
        if (!_endOfTurnfirstTurn)
        {
            var currentGameSession = GenericProgressData.Instance.currentGameSession;
            currentGameSession.currentHeroTurns += 1;
            if (GenericProgressData.Instance.currentGameSession.currentHeroTurns >= 3)
            {
                GenericProgressData.Instance.currentGameSession.currentHeroTurns = 0;
                var gameSession = GenericProgressData.Instance.currentGameSession;
                gameSession.currentHeroIndex += 1;
                // Wraps back to slot 0 after the last hero.
                if (GenericProgressData.Instance.currentGameSession.currentHeroIndex >= this._heroTiles.Count)
                {
                    GenericProgressData.Instance.currentGameSession.currentHeroIndex = 0;
                }
            }
        }
        ShowCurrentPlayer(true, true);
    }

    /// <summary>
    /// Starts the night. The night progress bar uses the empty cells at this moment as its full
    /// value, at least 1: 16 cells with 10 occupied give 6.
    /// </summary>
    protected void PeaceTime()
    {
        if (!this._gameover)
        {
            var occupiedCount = this.TilesCount();
            GenericProgressData.Instance.currentGameSession.maxNightTilesCount = Math.Max(1, _tiles.Length - occupiedCount);
            this._page.PeaceTime(true);
        }
    }

    /// <summary>
    /// At night, walls protection is turned on for every character, or off for all of them when
    /// IsNightAttack is set; during the day characters are untouched.
    /// </summary>
    public void PeaceTimePanelDone()
    {
        foreach (GridTile tile in _tiles)
        {
            CharacterTile character = tile as CharacterTile;
            if (character != null)
            {
                if (this._dayCountdown < 0 && this.IsNightAttack)
                {
                    character.SetWallsProtection(false, 0f);
                }
                else if (this._dayCountdown < 0)
                {
                    character.SetWallsProtection(true, 0f);
                }
            }
        }
        // If the peace-time tutorial shows now, the turn is held pending and released after 0.5 s
        // through TurnPendingOver.
        if (TutoManager.instance.RequestShowTutoNow(TutoType.PeaceTime, 0.25f, null, Vector2.zero, null, null, 50f))
        {
            _turnPending = true;
            Futile.instance.StartDelayedCallback(new System.Action(TurnPendingOver), 0.5f);
        }
    }

    /// <summary>
    /// Bottom-left screen corner in this container's coordinates, used to start falls just off
    /// screen.
    /// </summary>
    protected Vector2 PosBottomLeft()
    {
        return GlobalToLocal(new Vector2(-Futile.screen.halfWidth, -Futile.screen.halfHeight));
    }

    /// <summary>
    /// For each line, walks inward from the entry edge while CanMergeOnTile (browse mode) accepts
    /// the cell, stops after the first real merge partner, and offers the last accepted cell. For
    /// LEFT_RIGHT, columns 0 and 1 empty and column 2 refused give (r, 1); a refused column 0 gives
    /// nothing for that row.
    /// </summary>
    protected List<TileCoords> PossibleCoordsNewTileInTheBoard(GridTile tile, int dir)
    {
        List<TileCoords> tileCoordsList = new List<TileCoords>();
        TileCoords browseStart = new TileCoords(TILE_BROWSE_START[dir]);
        TileCoords borderInc = TILE_BORDER_INC[dir];
        TileCoords deepInc = TILE_DEEP_INC[dir];
        int c = TILE_BROWSE_BORDER_COUNT[dir];
        int deepCount = TILE_BROWSE_DEEP_COUNT[dir];
        if (Config.SWIPE_MODE_THREES)
        {
            deepCount = 1;
        }
        // At most one cell per line, so the list holds at most TILE_BROWSE_BORDER_COUNT[dir]
        // entries.
        for (int borderIndex = 0; borderIndex < c; borderIndex += 1)
        {
            TileCoords browseCoords = new TileCoords(browseStart);
            TileCoords mergeCoords = new TileCoords(-1, -1);
            tile.ResetLineSwiping(false);
            bool hasMergeTile = false;
            for (int deepIndex = 0; deepIndex < deepCount; deepIndex += 1)
            {
                GridTile browseTile = GetGridTileNoCheck(browseCoords);
                // The walk is bounded by deepCount, so GetGridTileNoCheck stays on the board.
                if (hasMergeTile || !tile.CanMergeOnTile(browseTile, true, IsRumor, IsNightAttack))
                {
                    break;
                }
                mergeCoords.Copy(browseCoords);
                if (browseTile != null)
                {
                    hasMergeTile = true;
                }
                browseCoords.Add(deepInc);
            }
            if (mergeCoords.c >= 0)
            {
                tileCoordsList.Add(mergeCoords);
            }
            browseStart.Add(borderInc);
        }
        return tileCoordsList;
    }

    protected Vector2 PosTopRight()
    {   
        return this.GlobalToLocal(new Vector2(Futile.screen.halfWidth, Futile.screen.halfHeight));
    }

    /// <summary>
    /// Scans the queue in order. Entries whose attacker has left the stage are dropped, and so are
    /// those whose attacker can merge into the character one step behind it (opposite the swipe).
    /// The first remaining attacker that no moving tile is about to merge into becomes the pending
    /// fight.
    /// </summary>
    protected void ProceedNextFight()
    {
        int nextPendingFightIndex = -1;
        for (int index = 0; index < this._fightingTiles.Count; index += 1)
        {
            FightTiles fightingTiles = this._fightingTiles[index];
            // An attacker that has left the stage has died or merged away.
            if (!fightingTiles.tile0.isOnStage)
            {
                this._fightingTiles.RemoveAt(index);
                index -= 1;
            }
            else
            {
                TileCoords mergeInMoveCoords = new TileCoords(fightingTiles.tile0);
                mergeInMoveCoords.Add(TILE_DEEP_INC[this._swipingDir], -1);
                if (!Config.SWIPE_MODE_THREES)
                {
                    CharacterTile mergeInMoveTile = this.GetGridTile(mergeInMoveCoords) as CharacterTile;
                    if (mergeInMoveTile != null)
                    {
                        if (fightingTiles.tile0.CanMergeOnTile(mergeInMoveTile, false, IsRumor, IsNightAttack))
                        {
                            this._fightingTiles.RemoveAt(index);
                            index -= 1;
                            continue;
                        }
                    }
                }
                // Attackers still about to be merged into are left in the queue for a later frame.
                if (!this.IsMergingTarget(fightingTiles.tile0))
                {
                    nextPendingFightIndex = index;
                    break;
                }
            }
        }
        if (nextPendingFightIndex >= 0)
        {
            this._pendingFight = this._fightingTiles[nextPendingFightIndex];
            this._fightingTiles.RemoveAt(nextPendingFightIndex);
            // If either side died before its turn, the fight ends without any tween.
            if (this._pendingFight.tile0.characterData.IsDead())
            {
                FightOver();
            }
            else
            {
                if (this._pendingFight.tile1.characterData.IsDead())
                {
                    FightOver();
                }
                else
                {
                    TileFightGo(this._pendingFight.tile0, this._pendingFight.tile1, new System.Action<AbstractGoTween>(HandleTile0FightArrived));
                }
            }
        }
        // Outside a turn the one-shot flags are dropped.
        if (!this.TurnPending())
        {
            IsRumor = false;
            IsNightAttack = false;
        }
    }

    /// <summary>
    /// Between turns, toggles walls protection on every hero and refreshes the current-player
    /// highlight without animation.
    /// </summary>
    public void ProtectionWallsToggle()
    {
        if (!this._gameover)
        {
            if (!this._turnPending)
            {
                foreach (CharacterTile hero in this._heroTiles)
                {
                    hero.ToggleWallsProtection();
                }
                ShowCurrentPlayer(true, false);
            }
        }
    }

    protected void RemoveShowcurrentPlayerTween(FNode node)
    {
        GoTween tw = null;

        showCurrentPlayerTweens.TryGetValue(node, out tw);
        if (tw != null)
        {
            showCurrentPlayerTweens.Remove(node);
            tw.destroy();
        }
    }

    protected void ResetBreathAngle()
    {
        this._breathAngle = 0f;
    }

    /// <summary>
    /// Sets the enemy and danger countdowns for the next wave. At night both are parked at
    /// int.MaxValue - 1; with a boss present the danger countdown is parked at int.MaxValue.
    /// Otherwise they are drawn from the hero's attack, then stretched, clamped and possibly parked
    /// so danger and spawn fit inside the remaining day.
    /// </summary>
    protected void ResetEnemycountDown(bool firstTurnOfWarTime = false, int newEnemiesPending = 0)
    {
        int resetCountdown;
        // Parked values at int.MaxValue - 1 or above are not counted down by SwipeGridDone.
        if (this._dayCountdown < 0)
        {
            resetCountdown = int.MaxValue - 1;
            _enemyCountdown = resetCountdown;
            _dangerZoneCountdown = resetCountdown;
        }
        else if (CheckBossOn())
        {
            // With GradeBool false the next enemy comes in 99 swipes; otherwise spawning stays
            // parked while the boss is on the board.
            resetCountdown = int.MaxValue;
            _dangerZoneCountdown = resetCountdown;
            if (!GradeBool)
            {
                _enemyCountdown = 99;
            }
            else
            {
                _enemyCountdown = resetCountdown;
            }
        }
        else 
        {
            // The upgrade-state boss marker 2 is cleared once no boss is present.
            if (GenericProgressData.Instance.currentGameSession.bossOn == 2)
            {
                GenericProgressData.Instance.currentGameSession.bossOn = 0;
            }
            // begin marks the case where no hero exists yet (the first turn), which gets the fixed
            // 9/6 countdowns.
            bool begin = false;
            if (getCurrentHeroTile() == null)
            {begin = true;
                _enemyCountdown = 9;
                _dangerZoneCountdown = 6;
            }
            else if (getCurrentHeroTile().characterData.attack > 4)
            {
                _enemyCountdown = RXRandom.Range(6, 12);
                _dangerZoneCountdown = 6;
            }
            else if (getCurrentHeroTile().characterData.attack > 8)
            {
                _enemyCountdown = RXRandom.Range(6, 12);
                _dangerZoneCountdown = 5;
            }
            else if (getCurrentHeroTile().characterData.attack > 16)
            {
                _enemyCountdown = RXRandom.Range(6, 12);
                _dangerZoneCountdown = 4;
            }
            else
            {
                _enemyCountdown = RXRandom.Range(6, 12);
                _dangerZoneCountdown = 7;
            }
            // A wanted boss gives the wave three extra swipes; a hero with attack 6 draws
            // RXRandom.Range(6, 12) with danger 6, one with attack 3 gets danger 7.
            int wantBossLevel = NextEnemyWantBossLevel(true);
            if (wantBossLevel >= 1)
            {
                _enemyCountdown += 3;
            }
            // The danger warning has to come before the spawn: a danger countdown at or above the
            // enemy countdown is pulled to one below it.
            ModulateEnemyDangerCountDown(begin);
            if ((_dangerZoneCountdown >= _enemyCountdown) && _dangerZoneCountdown < int.MaxValue - 1)
            {
                _dangerZoneCountdown = _enemyCountdown - 1;
            }
            // A wanted boss that cannot arrive before the day ends parks both countdowns;
            // otherwise it becomes an announced boss, bossOn 1000 plus its level.
            if (wantBossLevel >= 1)
            {
                if (_enemyCountdown > _dayCountdown)
                {
                    resetCountdown = int.MaxValue - 1;
                    _dangerZoneCountdown = resetCountdown;
                    _enemyCountdown = resetCountdown;
                }
                else
                {
                    GenericProgressData.Instance.currentGameSession.bossOn = 1000 + wantBossLevel;
                }
            }
            // Before the first kill, the first turn of a day of 6 or more with a hero spawns at
            // half the day: day 25 gives enemy 12 and danger 12 minus RXRandom.Range(1, 6).
            // Otherwise a wave that would come after the day ends is parked.
            if (GenericProgressData.Instance.currentGameSession.kills < 1)
            {
                if (firstTurnOfWarTime && (_dayCountdown >= 6) && !begin)
                {
                    _enemyCountdown = (int)(_dayCountdown * 0.5f);
                    _dangerZoneCountdown = _enemyCountdown - RXRandom.Range(1, Math.Min((int)(_dayCountdown * 0.25f), 6));
                }
                else
                {
                    if (_enemyCountdown > _dayCountdown)
                    {
                        resetCountdown = int.MaxValue - 1;
                        _dangerZoneCountdown = resetCountdown;
                        _enemyCountdown = resetCountdown;
                    }
                }
            }
            // Keeps one quiet turn at the end of the day. If danger would come on or after the
            // second-to-last turn: more than 2 enemies (the pending one included) parks the wave;
            // otherwise a danger at most 3 past the limit is pulled to it and a later one parks.
            // Day 8 with danger 9 gives limit 7 and 2 past, so danger 7; danger 12 is 5 past and
            // parks.
            int breathingTurns = 1;
            if (((_dangerZoneCountdown < int.MaxValue - 1) && (_dangerZoneCountdown >= _dayCountdown - breathingTurns)))
            {
                if (_dayCountdown > breathingTurns)
                {
                    if ((EnemiesCount() + newEnemiesPending) > 2)
                    {
                        resetCountdown = int.MaxValue - 1;
                        _dangerZoneCountdown = resetCountdown;
                        _enemyCountdown = resetCountdown;
                    }
                    else
                    {
                        int usableTurns = (_dayCountdown - breathingTurns);
                        if (_dangerZoneCountdown - usableTurns < 4)
                        {
                            _dangerZoneCountdown = usableTurns;
                        }
                        else
                        {
                            resetCountdown = int.MaxValue - 1;
                            _dangerZoneCountdown = resetCountdown;
                            _enemyCountdown = resetCountdown;
                        }
                    }
                }
                else
                {
                    resetCountdown = int.MaxValue - 1;
                    _dangerZoneCountdown = resetCountdown;
                    _enemyCountdown = resetCountdown;
                }
            }
        }
    }

    /// <summary>
    /// Shakes the whole grid along the swipe direction, amplitude 4, to show the swipe was blocked.
    /// </summary>
    protected void ShakeItFull(int dir)
    {
        CancelShakes();
        Vector2 shakeDir = DIRECTIONS[dir];
        CenteredOscilUtil.Go(this, 0.5f, 4f * shakeDir.x, 0.15f, 4f * shakeDir.y, 0.15f);
    }

    /// <summary>
    /// Shield value 16 queues the shield4 popup and 32 the shield5 popup.
    /// </summary>
    public void ShieldAchievement(int val)
    {
      
        if (val == 16)
        {
            AddEndOfTurnAction(AchievementShield4);
        }
        else if (val == 32)
        {
            AddEndOfTurnAction(AchievementShield5);
        }
       
    }

    /// <summary>
    /// Outside 1-player mode, show dims non-active heroes to 0.5 alpha and shows the active one at
    /// full alpha. With show false, the non-active heroes are restored to full alpha.
    /// </summary>
    protected void ShowCurrentPlayer(bool show, bool animated)
    {
        if (!GenericProgressData.Instance.currentGameSession.is1PMode())
        {
            if (this._heroTiles != null)
            {
                if (show)
                {
                    foreach (CharacterTile hero in this._heroTiles)
                    {
                        if (hero.bg != null)
                        {
                            // param0 is the hero's slot, compared with the session's current
                            // index.
                            if (hero.param0 != GenericProgressData.Instance.currentGameSession.currentHeroIndex)
                            {
                                RemoveShowcurrentPlayerTween(hero);
                                if (animated)
                                {
                                    FxUtils.FadeTo(hero.bg, 0.5f, 0.3f);
                                }
                                else
                                {
                                    hero.bg.alpha = 0.5f;
                                }
                            }
                            else
                            {
                                RemoveShowcurrentPlayerTween(hero);
                                if (animated)
                                {
                                    FxUtils.FadeTo(hero.bg, 1f, 0.3f);
                                }
                                else
                                {
                                    hero.bg.alpha = 1f;
                                }
                            }
                        }
                    }
                }
                else
                {
                    foreach (CharacterTile hero in this._heroTiles)
                    {
                        if ((hero.bg != null) && (hero.param0 != GenericProgressData.Instance.currentGameSession.currentHeroIndex))
                        {
                            RemoveShowcurrentPlayerTween(hero);
                            if (animated)
                            {
                                FxUtils.FadeTo(hero.bg, 1f, 0.3f);
                            }
                            else
                            {
                                hero.bg.alpha = 1f;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Walks backwards so removing a finished tile does not skip the next one.
    /// </summary>
    protected void SmallMove()
    {
        int i = this._smallMoveTiles.Count;
        while (i-- > 0)
        {
            GridTile tile = this._smallMoveTiles[i];
            if (tile.SmallMove())
            {
                this._smallMoveTiles.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Copies the upgrade flag from the UI, calls Main.instance.Loads, then highlights the current
    /// hero.
    /// </summary>
    public void Start()
    {
        if (!UiGame.Instances.isUpgradeState)
            this.UpgradeState = false;
        else if (UiGame.Instances.isUpgradeState)
            this.UpgradeState = true;
        Main.instance.Loads();
        this.ShowCurrentPlayer(true, true);
    }

    /// <summary>
    /// Starts the grid: an empty session begins a new game with the grid tutorial, otherwise the
    /// saved session is injected and the display, heroes and warnings are rebuilt from the tiles
    /// now in _tiles.
    /// </summary>
    public void LogAgain()
    {
        if (GenericProgressData.Instance.currentGameSession.IsEmpty())
        {
            FirstTurn();
            TutoManager.instance.RequestShowTutoEndOfTurn(TutoType.GridShow, null, Vector2.zero, null, null, 50f);
        }
        else
        {
            // Inject fills this grid from the session; the loop below puts each restored tile into
            // its layer.
            GenericProgressData.Instance.currentGameSession.Inject(this);
            this._heroTiles = new List<CharacterTile>();
            foreach (GridTile tile in this._tiles)
            {
                if (tile == null)
                {
                    continue;
                }
                if (tile is CharacterTile)
                {
                    // type1 0 to 18 are heroes; each is inserted before the first hero with a
                    // higher param0, so the list ends up in slot order and equal slots keep load
                    // order.
                    if (tile.type1 == 0 || tile.type1 == 1 || tile.type1 == 2 || tile.type1 == 3 || tile.type1 == 4 || tile.type1 == 5 || tile.type1 == 6 || tile.type1 == 7 || tile.type1 == 8 || tile.type1 == 9 || tile.type1 == 10 || tile.type1 == 11 || tile.type1 == 12 || tile.type1 == 13 || tile.type1 == 14 || tile.type1 == 15 || tile.type1 == 16 || tile.type1 == 17 || tile.type1 == 18)
                    {
                        CharacterTile character = tile as CharacterTile;
                        bool insertedHero = false;
                        for (int index = 0; index < this._heroTiles.Count; index += 1)
                        {
                            CharacterTile insertBeforeCharacter = this._heroTiles[index];
                            if (character.param0 < insertBeforeCharacter.param0)
                            {
                                this._heroTiles.Insert(index, character);
                                insertedHero = true;
                                break;
                            }
                        }
                        if (!insertedHero)
                        {
                            this._heroTiles.Add(character);
                        }
                    }
                    this._charactersTilesContainer.AddChild(tile);
                    // At night restored characters get walls protection, or none when a night
                    // attack was active.
                    if (this._dayCountdown < 0)
                    {
                        if (IsNightAttack)
                        {
                            (tile as CharacterTile).SetWallsProtection(false, -1f);
                        }
                        else
                        {
                            (tile as CharacterTile).SetWallsProtection(true, -1f);
                        }
                    }
                    (tile as CharacterTile).character.UpdateStatus();
                }
                else
                {
                    this._tilesContainer.AddChild(tile);
                }
            }
            // The page is set to day with no animation, then the night state, kills and warnings
            // are applied.
            this._page.WarTime(false);
            this.UpdateDayNightProgress();
            this._page.SetKills(GenericProgressData.Instance.currentGameSession.kills);
            this.UpdateWarning();
            // Fewer heroes than players, with at most one left, ends the game 0.25 s later: a
            // 2-player save with one hero, or a 1-player save with none.
            if ((this._heroTiles.Count < GenericProgressData.Instance.currentGameSession.playersCount()) && this._heroTiles.Count <= 1)
            {
                _gameover = true;
                Futile.instance.StartDelayedCallback(this._page.GameOver, 0.25f);
            }
        }
    }

    /// <summary>
    /// Cancels any delayed save, marks the turn as pending, drops actions queued in the previous
    /// turn and lets every tile reset its state for the new turn.
    /// </summary>
    protected void StartOfTurn()
    {
        this._page.CancelSaveWithDelay();
        this._turnPending = true;
        this._beforeEndOfTurnActions.Clear();
        foreach (GridTile tile in this._tiles)
        {
            if (tile != null)
            {
                tile.StartOfTurn();
            }
        }
        TutoManager.instance.StartOfTurn();
    }

    /// <summary>
    /// Ignored while a turn is pending or after game over. A swipe that moves nothing only shakes
    /// the grid, except at night on a fully blocked board, where it starts a turn that opens a new
    /// day through WarTime and ends it 0.5 s later.
    /// </summary>
    protected void Swipe(int dir)
    {
        if (!this._turnPending)
        {
            if (!this._gameover)
            {
                if (IsGridFull(dir))
                {
                    bool donothing = true;
                    bool breakTurn = true;
                    // This is how a blocked night is ended by the player.
                    if (this._dayCountdown < 0 && IsGridFull())
                    {
                        StartOfTurn();
                        WarTime();
                        UpdateDayNightProgress();
                        this._page.ShakePeaceTimeBlocked();
                        Futile.instance.StartDelayedCallback(new System.Action<object>(EndOfTurn), false, 0.5f);
                    }
                    if (donothing)
                    {
                        ShakeItFull(dir);
                    }
                    if (breakTurn)
                    {
                        return;
                    }
                }
                // A real swipe: new turn, swipe sound, and a session whose callback is
                // SwipeGridDone.
                StartOfTurn();
                FSoundManager.PlaySound("woosh0", 0.3f);
                SwipeGrid(dir, new System.Action<int>(SwipeGridDone));
            }
        }
    }

    /// <summary>
    /// Direction is recorded whenever touch input is allowed, whether or not Swipe accepted the
    /// move.
    /// </summary>
    public void SwipeDown()
    {  
        if (!UiGame.Instances.NoTouch)
        {
            Swipe(TOP_BOTTOM);
            Direction = new Vector2(0f, -1f);
        }
       
    }

    /// <summary>
    /// Opens the session with every line ready; the per-frame loop does the moving.
    /// </summary>
    protected void SwipeGrid(int dir, System.Action<int> swipeGridDoneAction)
    {
        InitSwipingTiles(dir, swipeGridDoneAction, null);
    }

    /// <summary>
    /// Runs once the swipe has settled. It ticks the enemy and danger countdowns, then drops a
    /// regular item while no hero exists or the enemy countdown is still positive, otherwise an
    /// enemy, and ends the turn through the drop's callback.
    /// </summary>
    protected void SwipeGridDone(int dir)
    {
        GridTile newTile = null;
        // Countdowns tick during the day, or at night once there has been a kill; parked values
        // stay put.
        if ((GenericProgressData.Instance.currentGameSession.kills >= 1) || (_dayCountdown >= 0))
        {
            if ((_enemyCountdown < int.MaxValue - 1))
            {
                _dangerZoneCountdown -= 1;
                _enemyCountdown -= 1;
            }
        }
        // The boss chain starts empty every swipe; only the upgrade-state branch below sets
        // _bossTile.
        _bossChainMaxCharacterId = -1;
        _bossTile = null;
        if (newTile == null)
        {
            // The enemy countdown reaching 0 is what spawns an enemy.
            if ((getCurrentHeroTile() == null) || (_enemyCountdown > 0))
            {
                newTile = GetRegularNewTile();
            }
            else
            {
                bool dieOnFirstBoss = false;

                // In upgrade state, warning level 2 or 3 (an announced boss) makes the new
                // character the boss tile, with bossOn set to 2.
                if (UpgradeState)
                {
                    switch (WarningLevel())
                    {
                        case 2:
                            dieOnFirstBoss = true;
                            break;
                        case 3:
                            dieOnFirstBoss = true;
                            break;
                    }
                }
                // Created before its type is chosen; the branches below set the type.
                newTile = new CharacterTile(this, -1, -1);

                if (dieOnFirstBoss)
                {
                    GenericProgressData.Instance.currentGameSession.bossOn = 2;
                    _bossTile = newTile as CharacterTile;
                }
                else
                {
                    // The hero's attack picks the highest enemy grade allowed: under 4 grade 1; 4
                    // to 8 grade 2 or lower; 9 to 16 grade 3 or lower; above 16 with attack plus
                    // life under 30 grade 4 or lower; attack plus life 30 or more grade 5 or
                    // lower. Candidates are enemy rows (ID 19 or more) of those grades, weighted
                    // by their table weight.
                    if (getCurrentHeroTile().characterData.attack < 4)
                    {
                        for (int i = 0; i < Main.instance.ID.Count; i++)
                        {
                            if (Main.instance.ID[i] >= 19 && Main.instance.Grade[i] == 1)
                            {
                                _candidateWeights.Add(Main.instance.Weight[i]);
                                _candidateIds.Add(Main.instance.ID[i]);

                            }
                            else { continue; }
                        }
                        // Some picked ID ranges are swapped for a random ID from another range,
                        // for example 19 to 23 becomes RXRandom.Range(24, 29). The candidate lists
                        // are cleared afterwards so the next pick starts empty.
                        int enemyId = _candidateIds[hitRate(_candidateWeights)];
                        if (enemyId >= 19 && enemyId <= 23)
                        {
                            enemyId = RXRandom.Range(24, 29);
                        }
                        else if (enemyId >= 39 && enemyId <= 53)
                        {
                            enemyId = RXRandom.Range(69, 74);
                        }
                        else if (enemyId >= 54 && enemyId <= 58)
                        {
                            enemyId = RXRandom.Range(24, 29);
                        }
                        else if (enemyId >= 59 && enemyId <= 68)
                        {
                            enemyId = RXRandom.Range(29, 35);
                        }
                        else if (enemyId >= 74 && enemyId <= 83)
                        {
                            enemyId = RXRandom.Range(89, 93);
                        }
                        newTile.InitType(enemyId);
                        _candidateIds.Clear();
                        _candidateWeights.Clear();
                    }
                    else if (getCurrentHeroTile().characterData.attack >= 4 && getCurrentHeroTile().characterData.attack <= 8)
                    {
                        for (int i = 0; i < Main.instance.ID.Count; i++)
                        {
                            if (Main.instance.ID[i] >= 19 && Main.instance.Grade[i] <= 2)
                            {
                                _candidateWeights.Add(Main.instance.Weight[i]);
                                _candidateIds.Add(Main.instance.ID[i]);

                            }
                            else { continue; }
                        }
                        int enemyId = _candidateIds[hitRate(_candidateWeights)];
                        if (enemyId >= 19 && enemyId <= 23)
                        {
                            enemyId = RXRandom.Range(24, 29);
                        }
                        else if (enemyId >= 39 && enemyId <= 53)
                        {
                            enemyId = RXRandom.Range(69, 74);
                        }
                        else if (enemyId >= 54 && enemyId <= 58)
                        {
                            enemyId = RXRandom.Range(24, 29);
                        }
                        else if (enemyId >= 59 && enemyId <= 68)
                        {
                            enemyId = RXRandom.Range(29, 35);
                        }
                        else if (enemyId >= 74 && enemyId <= 83)
                        {
                            enemyId = RXRandom.Range(89, 93);
                        }
                        newTile.InitType(enemyId);
                        _candidateIds.Clear();
                        _candidateWeights.Clear();
                    }
                    else if (getCurrentHeroTile().characterData.attack > 8 && getCurrentHeroTile().characterData.attack <= 16)
                    {
                        for (int i = 0; i < Main.instance.ID.Count; i++)
                        {
                            if (Main.instance.ID[i] >= 19 && Main.instance.Grade[i] <= 3)
                            {
                                _candidateWeights.Add(Main.instance.Weight[i]);
                                _candidateIds.Add(Main.instance.ID[i]);

                            }
                            else { continue; }
                        }
                        int enemyId = _candidateIds[hitRate(_candidateWeights)];
                        if (enemyId >= 19 && enemyId <= 23)
                        {
                            enemyId = RXRandom.Range(24, 29);
                        }
                        else if (enemyId >= 39 && enemyId <= 53)
                        {
                            enemyId = RXRandom.Range(69, 74);
                        }
                        else if (enemyId >= 54 && enemyId <= 58)
                        {
                            enemyId = RXRandom.Range(24, 29);
                        }
                        else if (enemyId >= 59 && enemyId <= 68)
                        {
                            enemyId = RXRandom.Range(29, 35);
                        }
                        else if (enemyId >= 74 && enemyId <= 83)
                        {
                            enemyId = RXRandom.Range(89, 93);
                        }
                        newTile.InitType(enemyId);
                        _candidateIds.Clear();
                        _candidateWeights.Clear();
                    }
                    else if (getCurrentHeroTile().characterData.attack > 16 && getCurrentHeroTile().characterData.attack + getCurrentHeroTile().characterData.life < 30)
                    {
                        for (int i = 0; i < Main.instance.ID.Count; i++)
                        {
                            if (Main.instance.ID[i] >= 19 && Main.instance.Grade[i] <= 4)
                            {
                                _candidateWeights.Add(Main.instance.Weight[i]);
                                _candidateIds.Add(Main.instance.ID[i]);

                            }
                            else { continue; }
                        }
                        int enemyId = _candidateIds[hitRate(_candidateWeights)];
                        if (enemyId >= 19 && enemyId <= 23)
                        {
                            enemyId = RXRandom.Range(24, 29);
                        }
                        else if (enemyId >= 39 && enemyId <= 53)
                        {
                            enemyId = RXRandom.Range(69, 74);
                        }
                        else if (enemyId >= 54 && enemyId <= 58)
                        {
                            enemyId = RXRandom.Range(24, 29);
                        }
                        else if (enemyId >= 59 && enemyId <= 68)
                        {
                            enemyId = RXRandom.Range(29, 35);
                        }
                        else if (enemyId >= 74 && enemyId <= 83)
                        {
                            enemyId = RXRandom.Range(89, 93);
                        }
                        newTile.InitType(enemyId);
                        _candidateIds.Clear();
                        _candidateWeights.Clear();
                    }
                    else if (getCurrentHeroTile().characterData.attack + getCurrentHeroTile().characterData.life >= 30)
                    {
                        for (int i = 0; i < Main.instance.ID.Count; i++)
                        {
                            if (Main.instance.ID[i] >= 19 && Main.instance.Grade[i] <= 5)
                            {
                                _candidateWeights.Add(Main.instance.Weight[i]);
                                _candidateIds.Add(Main.instance.ID[i]);

                            }
                            else { continue; }
                        }
                        int enemyId = _candidateIds[hitRate(_candidateWeights)];
                        if (enemyId >= 19 && enemyId <= 23)
                        {
                            // In the top tier the replacement ranges are narrowed to Range(24,
                            // 25), Range(69, 70), Range(29, 30) and Range(89, 90).
                            enemyId = RXRandom.Range(24, 25);
                        }
                        else if (enemyId >= 39 && enemyId <= 53)
                        {
                            enemyId = RXRandom.Range(69, 70);
                        }
                        else if (enemyId >= 54 && enemyId <= 58)
                        {
                            enemyId = RXRandom.Range(69, 70);
                        }
                        else if (enemyId >= 59 && enemyId <= 68)
                        {
                            enemyId = RXRandom.Range(29, 30);
                        }
                        else if (enemyId >= 74 && enemyId <= 83)
                        {
                            enemyId = RXRandom.Range(89, 90);
                        }
                        newTile.InitType(enemyId);
                        _candidateIds.Clear();
                        _candidateWeights.Clear();
                    }
                }
                // The new enemy is not on the board yet, so it is passed as one pending enemy for
                // the over-2 check.
                ResetEnemycountDown(false, 1);
                // An enemy spawned at night comes without walls protection.
                if (_dayCountdown < 0)
                {
                    (newTile as CharacterTile).SetWallsProtection(false, -1f);
                }
            }
        }
        // A boss plays the boss sound and chains through ChainBossTileDone; a regular drop ends
        // the turn through AddSwipeTileDone.
        if (_bossTile != null)
        {
            FSoundManager.PlaySound("skeletonboss0");
            AddNewTileInTheBoard(_bossTile, dir, new System.Action<int>(ChainBossTileDone), null);
        }
        else if (newTile != null)
        {
            // A new character plays the spawn sound at half volume at night.
            System.Action<int> callbackAction = new System.Action<int>(AddSwipeTileDone);
            if ((newTile is CharacterTile))
            {
                if (_dayCountdown < 0)
                {
                    FSoundManager.PlaySound("skeletonbase0", 0.5f);
                }
                else
                {
                    FSoundManager.PlaySound("skeletonbase0");
                }
            }
            // In 2-player mode one more regular item follows before the turn ends.
            if (GenericProgressData.Instance.currentGameSession.is2PMode())
            {
                callbackAction = new System.Action<int>(AddOneMoreTileAfterSwipe);
            }
            AddNewTileInTheBoard(newTile, dir, callbackAction, null);
        }
        else
        {
            AddSwipeTileDone(dir);
        }
    }

    /// <summary>
    /// Scratch lists for the weighted enemy pick, filled and cleared inside SwipeGridDone.
    /// </summary>
    System.Collections.Generic.List<int> _candidateIds = new System.Collections.Generic.List<int>();
    System.Collections.Generic.List<int> _candidateWeights = new System.Collections.Generic.List<int>();
    public System.Collections.Generic.Dictionary<string, string> dictionary = new System.Collections.Generic.Dictionary<string, string>();
    /// <summary>
    /// Lets each 300-second mark in HandleUpdate report once while SessionSeconds stays on it.
    /// </summary>
    public bool CanReportMark = true;

    public void IDMonster(int t)
    {

    }

    /// <summary>
    /// Returns an index picked with probability proportional to its weight. Weights are scaled by
    /// 1000 and mapped onto 1 to 1000, the last section is forced to end at 1000, and hit is drawn
    /// from 1 to 1000. Weights 1 and 3 give sections up to 250 and up to 1000, so hits 1 to 250
    /// return 0 and 251 to 1000 return 1. An empty list returns 0.
    /// </summary>
    public static int hitRate(System.Collections.Generic.List<int> rate)
    {
        int scale = 1000;
        System.Random rd = new System.Random();
        int sum = 0;

        int[] rateNew = new int[rate.Count];
        for (int i = 0; i < rate.Count; i++)
        {
            rateNew[i] = rate[i] * scale;
            sum += rateNew[i];
        }

        // rd.Next(scale) gives 0 to 999, so hit runs from 1 to 1000.
        int hit = 1 + rd.Next(scale);
        float section = 0;
        float last = 0;
        for (int i = 0; i < rateNew.Length; i++)
        {
            last = section;
            // Each section is this weight's share of the total, scaled to 1000, added to the
            // previous end.
            section += (float)rateNew[i] / sum * scale;
            // Forcing the last end to 1000 keeps float rounding from leaving a hit outside every
            // section.
            if (i + 1 >= rateNew.Length)
            {
                section = 1 * scale;
            }
            if (last < hit && hit <= section)
            {
                return i;
            }
        }
        return 0;
    }
    public void SwipeLeft()
    {
        if (!UiGame.Instances.NoTouch)
        {
            Swipe(RIGHT_LEFT);
            Direction = new Vector2(-1f, 0f);
        }

    }

    /// <summary>
    /// Walks one line from the far end (the side tiles move to) back toward the entry edge and
    /// returns the first tile that SwipeTileInTheBoard moves, or null if none moves. Front tiles go
    /// first, so the tiles behind see the cells they freed.
    /// </summary>
    protected GridTile SwipeOneTileInGridLine(int borderIdx, int dir)
    {
        TileCoords borderInc = TILE_BORDER_INC[dir];
        TileCoords deepInc = TILE_DEEP_INC[dir];
        int deepCount = this.TILE_BROWSE_DEEP_COUNT[dir];
        TileCoords coords = new TileCoords(TILE_BROWSE_START[dir]);
        // Moves the start to line borderIdx.
        coords.Add(borderInc, borderIdx);
        // Then jumps to the last cell of that line, the far end.
        coords.Add(deepInc, deepCount - 1);
        for (int deep = 0; deep < deepCount; deep += 1)
        {
            GridTile tile = GetGridTileNoCheck(coords);
            if (SwipeTileInTheBoard(tile, dir))
            {
                return tile;
            }
            coords.Add(deepInc, -1);
        }
        return null;
    }

    public void SwipeRight()
    {
        if (!UiGame.Instances.NoTouch)
        {
            Swipe(LEFT_RIGHT);
            Direction = new Vector2(1f, 0f);
        }
           
    }

    /// <summary>
    /// Tries to move one tile for this swipe. Tiles already attacking or already settled this turn
    /// are skipped. A movable tile gets its target, an optional merge partner and an optional
    /// fight, and is moved in the array at once; a tile that cannot move is settled and may queue
    /// its fight now.
    /// </summary>
    protected bool SwipeTileInTheBoard(GridTile tile, int dir)
    {
        if (tile != null)
        {
            // An attacker this turn stays in place until its fight is done.
            if (tile.attackerInTurn)
            {
                return false;
            }
            if (tile.swipeDone)
            {
                return false;
            }
            GridTile tileToFight;
            // Returns the farthest reachable cell and, if the walk was stopped by a fightable
            // tile, that tile.
            TileCoords targetCoords = GetSwipeTileCoordsInTheBoard(tile, dir, out tileToFight);
            if (targetCoords != null)
            {
                // When the walk ended at the board edge or a merge partner, the cell past the
                // landing cell is also checked for a fight.
                if (!Config.SWIPE_MODE_THREES && tileToFight == null)
                {
                    TileCoords deepCoords = new TileCoords(targetCoords);
                    deepCoords.Add(TILE_DEEP_INC[dir]);
                    GridTile deepTile = GetGridTile(deepCoords);
                    if (tile.CanFightWithTile(deepTile))
                    {
                        tileToFight = deepTile;
                    }
                }
                tile.tileToFightWith = tileToFight;
                GridTile targetTile= GetGridTile(targetCoords);
                tile.MoveToFront();
                // Landing on an empty cell settles the tile for the turn; landing on a partner
                // leaves swipeDone false.
                if (targetTile == null)
                {
                    tile.tileToMergeWith = null;
                    tile.soundToPlayBeforeReachingGoal = null;
                    tile.swipeDone = true;
                }
                else
                {
                    tile.tileToMergeWith = targetTile;
                    tile.soundToPlayBeforeReachingGoal = tile.MergeSound(tile.tileToMergeWith);
                    // A character merging into a ProgressTile moves that tile to the raised layer,
                    // so it draws over the character layer.
                    if ((tile is CharacterTile) && (targetTile is ProgressTile))
                    {
                        targetTile.RemoveFromContainer();
                        this._tilesOverContainer.AddChild(targetTile);
                    }
                }
                // The array is updated before the tile moves: its old cell is freed and the target
                // cell points to it, even over a merge partner that stays referenced only by
                // tileToMergeWith.
                _tiles[tile.r * _columns + tile.c] = null;
                _tiles[targetCoords.r * _columns + targetCoords.c] = tile;
                tile.GoTo(targetCoords.r, targetCoords.c, true, dir);
                return true;
            }
            // A tile that cannot move is settled, and a blocking fightable tile is queued right
            // away.
            tile.swipeDone = true;
            if (tileToFight != null)
            {
                AddFightingTiles(tile, tileToFight, dir);
            }
        }
        if (!this.TurnPending())
        {
            IsRumor = false;
        }
        return false;
    }

    public void SwipeUp()
    {
        if (!UiGame.Instances.NoTouch)
        {
            Swipe(BOTTOM_TOP);
            Direction = new Vector2(0f, 1f);
        }
           
    }

    /// <summary>
    /// Start position for a falling tile, half a tile beyond the screen edge it enters from,
    /// aligned with column c or row r. Moving up starts below the bottom edge, moving down above
    /// the top, moving left beyond the right edge, moving right beyond the left. With tile 100,
    /// padding 10 and width 430, column 2 gives x = -215 + 110*2 + 50 = 55.
    /// </summary>
    public Vector2 TileFallingStartCoords(int r, int c, Vector2 dir)
    {
        if (dir.x == 0f)
        {
            if (dir.y > 0f)
            {
                return new Vector2(-_width * 0.5f + (_tileSize + _tilePadding) * c + _tileSize * 0.5f, PosBottomLeft().y - _tileSize * 0.5f);
            }
            return new Vector2(-_width * 0.5f + (_tileSize + _tilePadding) * c + _tileSize * 0.5f, PosTopRight().y + _tileSize * 0.5f);
        }
        if (dir.x < 0f)
        {   
            return new Vector2(PosTopRight().x + _tileSize * 0.5f, -_height * 0.5f + (_tileSize + _tilePadding) * r + _tileSize * 0.5f);
        }
        return new Vector2(PosBottomLeft().x - _tileSize * 0.5f, -_height * 0.5f + (_tileSize + _tilePadding) * r + _tileSize * 0.5f);
    }

    /// <summary>
    /// Marks both tiles as fought this turn, raises them (attacker on top), records the direction
    /// and tweens the attacker in 0.1 s to three quarters of the way to the defender's goal;
    /// arrival calls the given handler. Attacker x 0 and defender x 110 give a target x of 82.5.
    /// </summary>
    protected void TileFightGo(GridTile tile0, GridTile tile1, System.Action<AbstractGoTween> HandleTileFightArrived)
    {
        tile0.foughtInTurn = tile1.foughtInTurn = true;
        tile1.MoveToFront();
        tile0.MoveToFront();
        GoTweenConfig config = new GoTweenConfig();
        Vector2 dir = new Vector2(tile1.xGoal - tile0.xGoal, tile1.yGoal - tile0.yGoal);
        _fightGoDir = dir.normalized;
        config.floatProp("x", (1f / 4f * tile0.xGoal + 3f / 4f * tile1.xGoal));
        config.floatProp("y", (1f / 4f * tile0.yGoal + 3f / 4f * tile1.yGoal));
        config.easeType = GoEaseType.SineIn;
        config.onComplete(HandleTileFightArrived);
        Go.to(tile0, 0.1f, config);
    }

    /// <summary>
    /// 15 fire particles spread over a fifth of a tile.
    /// </summary>
    public void TileFireFx(GridTile tile)
    {
        FxParticles.Fire(tile.GetGlobalAttackPos(), 15, _tileSize * 0.2f);
    }

    /// <summary>
    /// Centre of cell (r, c) with the board centred on the origin: tile 100 and padding 10 on 4 × 4
    /// give (-165, -165) for (0, 0) and (165, 165) for (3, 3).
    /// </summary>
    public Vector2 TileGoalCoords(int r, int c)
    {
        return new Vector2(-_width * 0.5f + (_tileSize + _tilePadding) * c + _tileSize * 0.5f, -_height * 0.5f + (_tileSize + _tilePadding) * r + _tileSize * 0.5f);
    }

    /// <summary>
    /// 5 fire particles spread over a tenth of a tile.
    /// </summary>
    public void TileLightFireFx(GridTile tile)
    {
        FxParticles.Fire(tile.GetGlobalAttackPos(), 5, _tileSize * 0.1f);
    }

    /// <summary>
    /// Number of occupied cells.
    /// </summary>
    protected int TilesCount()
    {
        int tilesCount = 0;
        foreach (GridTile tile in _tiles)
        {
            if (tile != null)
            {
                tilesCount++;
            }
        }
        return tilesCount;
    }

    public bool TurnPending()
    {
        return _turnPending;
    }

    /// <summary>
    /// The hero rotation advances before _turnPending is cleared, so the save attempted last sees
    /// CanSave true.
    /// </summary>
    protected void TurnPendingOver()
    {
        nextPlayer();
        _turnPending = false;
        this._page.TrySaving(false);
    }

    /// <summary>
    /// Day: the remaining share of the day, blended as (exponential ease-out + 5 × share) / 6; half
    /// the day left gives about (0.969 + 2.5) / 6 ≈ 0.578. Night: empty cells (at least 1) over the
    /// empty count at nightfall, capped at 1; at 0.5 or less the sunset tutorial is asked for once.
    /// </summary>
    protected void UpdateDayNightProgress()
    {
        float progress = 1;
        if (_dayCountdown >= 0)
        {
            progress = (float)_dayCountdown / (float)GenericProgressData.Instance.currentGameSession.maxDayCount;
            progress = (GoEaseExponential.EaseOut(progress, 0f, 1f, 1f) + 5 * progress) / 6;
        }
        else
        {
            progress = (float)(Math.Max(1, this._tiles.Length - TilesCount())) / (float)GenericProgressData.Instance.currentGameSession.maxNightTilesCount;
            if (progress > 1.0f)
            {
                progress = 1;
            }
            if (progress <= 0.5f && !TutoManager.instance.IsTutoAlreadyShown(TutoType.SunSets))
            {
                TutoManager.instance.RequestShowTutoEndOfTurn(TutoType.SunSets, _page.GetDayNightNode(), Vector2.zero, null, null, 25f);
            }
        }
        this._page.SetDayNight((_dayCountdown < 0), progress);
    }

    /// <summary>
    /// The third value is 1 - min(1, enemyCountdown / 5): 2 swipes left give 0.6, 5 or more give 0.
    /// Level 1 plays the boss sound and asks for the radar tutorial when the page reports the
    /// warning.
    /// </summary>
    protected void UpdateWarning()
    {
        int warningLevel = WarningLevel();
        if (this._page.Warning(warningLevel, (_dayCountdown < 0), 1 - Mathf.Min(1f, _enemyCountdown / 5f)) && (warningLevel == 1))
        {
            FSoundManager.PlaySound("skeletonboss0", 0.7f);
            TutoManager.instance.RequestShowTutoEndOfTurn(TutoType.Radar, _page.GetKillCounterNode(), Vector2.zero, null, null, 25f);
        }
    }

    /// <summary>
    /// Night before the first kill shows no warning. Otherwise the level is 0 while the danger
    /// countdown is above 0, then 1 plus the announced boss level: 1 for a plain wave, 2 for bossOn
    /// 1001.
    /// </summary>
    protected int WarningLevel()
    {
        if ((_dayCountdown < 0) && GenericProgressData.Instance.currentGameSession.kills < 1)
        {
            return 0;
        }
        int warningLevel = _dangerZoneCountdown > 0 ? 0 : 1;
        if (warningLevel == 1)
        {
            warningLevel = NextEnemyIsBossLevel() + 1;
        }
        return warningLevel;
    }

    /// <summary>
    /// Starts a new 25-turn day. Before the first kill, with the enemy countdown not parked, danger
    /// is made at least 1 and the enemy countdown larger than danger: danger 0 and enemy 1 become 1
    /// and 2.
    /// </summary>
    protected void WarTime()
    {
        if (!this._gameover)
        {
            NewDay();
            this._page.WarTime(true);
            if (GenericProgressData.Instance.currentGameSession.kills < 1 && _enemyCountdown <= 100)
            {
                if (_dangerZoneCountdown <= 0)
                {
                    _dangerZoneCountdown = 1;
                }
                if (_enemyCountdown <= _dangerZoneCountdown)
                {
                    _enemyCountdown = _dangerZoneCountdown + 1;
                }
            }
        }
    }

    /// <summary>
    /// Removes walls protection from every character on the board.
    /// </summary>
    public void WarTimePanelDone()
    {
        foreach (GridTile tile in _tiles)
        {
            CharacterTile character = tile as CharacterTile;
            if (character != null)
            {
                character.SetWallsProtection(false, 0f);
            }
        }
    }

    /// <summary>
    /// Only tiles with a column on the board (c 0 or more) start a wave.
    /// </summary>
    public void WaveBoom(GridTile tile, float amplitude = 100f)
    {
        if (tile.c >= 0)
        {
            new GridTilesWave(this).Start(tile, 0.5f, amplitude);
        }
    }

    public void WeaponAchievement(int val)
    {
      
        if (val == 32)
        {
            AddEndOfTurnAction(AchievementWeapon4);
        }
        else if (val == 64)
        {
            AddEndOfTurnAction(AchievementWeapon5);
        }
     
    }

    /// <summary>
    /// The three countdowns are stored in the current game session, not in Grid, so they follow
    /// whatever session GenericProgressData holds and are restored with it.
    /// </summary>
    protected int _dangerZoneCountdown
    {
        get
        {
            return GenericProgressData.Instance.currentGameSession.dangerZoneCountdown;
        }
        set
        {
            GenericProgressData.Instance.currentGameSession.dangerZoneCountdown = value;
        }
    }

    /// <summary>
    /// Turns left in the day; below 0 means night.
    /// </summary>
    public int _dayCountdown
    {
        get
        {
            return GenericProgressData.Instance.currentGameSession.dayCountdown;
        }
        set
        {
            GenericProgressData.Instance.currentGameSession.dayCountdown = value;
        }
    }

    /// <summary>
    /// Swipes until the next enemy spawns; int.MaxValue - 1 and int.MaxValue are parked values.
    /// </summary>
    protected int _enemyCountdown
    {
        get
        {
            return GenericProgressData.Instance.currentGameSession.enemyCountdown;
        }
        set
        {
            GenericProgressData.Instance.currentGameSession.enemyCountdown = value;
        }
    }

    public bool gameover
    {
        get
        {
            return this._gameover;
        }
    }

    public PageGame page
    {
        get
        {
            return this._page;
        }
    }

    public float tileHalfSize
    {
        get
        {
            return this._tileHalfSize;
        }
    }

    public GridTile[] tiles
    {
        get
        {
            return this._tiles;
        }
    }

    public float tileSize
    {
        get
        {
            return this._tileSize;
        }
    }
}
