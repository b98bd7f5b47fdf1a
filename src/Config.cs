/*
 * Holds game-wide settings: compile-time switches for debug, test and logging features, grid and
 * tile sizing, difficulty thresholds, font asset names, and shared text and button parameter sets.
 * Const members are copied into each place that uses them when the code is compiled, while static
 * fields are ordinary runtime variables. The static constructor builds the FTextParams objects the
 * first time the class's static state is touched.
 */
using UnityEngine;

public static class Config {
    public const bool LOGS_OFF = true;
    public const bool PUBLISH = true;
    /// <summary>
    /// FULL_VERSION, PARTICLES_MAX and SWIPE_MODE_THREES are static rather than const, so their
    /// values can be changed while the game runs.
    /// </summary>
    public static bool FULL_VERSION = true;
    public const bool MODE_2PLAYERS_AVAILABLE = false;
    public const int MODE_2PLAYERS_CONSECUTIVE_TURNS = 3; // define how many consecutive turns a player will play
    public static int PARTICLES_MAX = 200;
    public const bool DEBUG_BLLOGS = false;
    public const bool TEST_BLLOGS = false;
    public const bool SEND_BLLOG = true;
    public const bool DEBUG_SOCIAL = false;
    public const bool DEBUG_VERBOSE = false;
    public const bool DEBUG_TUTOS = false;
    public const bool TEST_TUTOS = false;
    public const bool DEBUG_WAVES = false;
    public const bool DEBUG_LIVES = false;
    public const bool TEST_CASES = false;
    public const bool DEBUG_DUNGEONS_DIFFICULTY = false;
    public const bool TEST_ENDURANCE = false;
    public const bool TEST_PROFILING = false;
    public const bool TEST_HIGH_DIFFICULTY = false;
    public const bool TEST_ENEMY = false;
    public const bool TEST_MENU_PAGE_TEST = false;
    public const bool TEST_BOSS = false;
    public const bool TEST_REWIND = false;
    public const bool TEST_PURCHASE = false;
    public const int REWIND_TURNS = 1;
    public const int REWIND_FIX_TURNS = 20;
    public const int DAY_TURNS = 20;
    public const string fontFile = "helvetica48";
    public const string bigFontFile = "trajan";
    public const string gridFontFile = "gridfont96";
    public static FTextParams textParams;
    public static FTextParams gridTextParams;
    public static FTextParams pseudoHtmlTextParams;
    public static FTextParams shopPseudoHtmlTextParams;
    public static FTextParams paperButtonsTextParams;
    public static FTextParams bigTextParams;
    public const float tilePadding = 0;
    public const float gridMargin = 30f;

    /// <summary>
    /// Runs once, before the first read of a static field of Config; reading only const members
    /// does not trigger it, because those values are already copied into the calling code.
    /// </summary>
    static Config() {
        // This kerning is shared by every parameter set except the grid one, which uses its own
        // value.
        float kernOffset = 0;
        
        textParams = new FTextParams();
        textParams.kerningOffset = kernOffset;
        textParams.lineHeightOffset = 0;
        
        gridTextParams = new FTextParams();
        gridTextParams.kerningOffset = -5;
        gridTextParams.lineHeightOffset = 0;
         
        pseudoHtmlTextParams = new FTextParams();
        pseudoHtmlTextParams.kerningOffset = kernOffset;
        // The pseudo-HTML set is the only one with a nonzero line height offset;
        // ContextualPopupManager passes it to the FPseudoHtmlText of every popup.
        pseudoHtmlTextParams.lineHeightOffset = -1.5f;
        
        shopPseudoHtmlTextParams = new FTextParams();
        shopPseudoHtmlTextParams.kerningOffset = kernOffset;
        shopPseudoHtmlTextParams.lineHeightOffset = 0;
        
        paperButtonsTextParams = new FTextParams();
        paperButtonsTextParams.kerningOffset = kernOffset;
        paperButtonsTextParams.lineHeightOffset = 0;
        
        bigTextParams = new FTextParams();
        bigTextParams.kerningOffset = kernOffset;
        bigTextParams.lineHeightOffset = 0;
    }

    public const int matchCount = 2;

    /// <summary>
    /// With rows and columns both 4, the grid holds 16 cells.
    /// </summary>
    public const int rows = 4;
    public const int columns = 4;

    public const int APP_VERSION = 1;

    public const int MAX_ITEM_LEVEL = 6;
    public const int MAX_ENEMY_LEVEL = 6;

    public const int KILLS_FOR_MINI_BOSS = 20;
    public const int KILLS_FOR_BIG_BOSS = 60;
    public const int TUTO_DATA_VERSION = 0;
    public const int TUTO_DATA_MIN_VERSION = 0;

    public const bool MOBILE = true;
    public const bool PROD = true;
    public const bool SCREEN_ORIENTATION_LOCKED = false;
    /// <summary>
    /// Neither size is assigned in this class, so both read 0 until other code sets them;
    /// DefenseTile sizes its progress overlay from tileSize.
    /// </summary>
    public static float fullTileSize;
    public static float tileSize;
    public static string htmlFButtonsGenParams = "src='genbutton_night' down='genbutton_day' label-kerningoffset='-1' label-heightoffset='1' scale='0.4' label-scale='1' sound='menu0'";

    /// <summary>
    /// Space-separated key='value' attribute pairs held as one string.
    /// </summary>
    public static string htmlFSliceButtonsGenParamsWithoutSound = "src='empty' down='empty' label-scale='0.85' label-font='Atlases/menus0_trajan' label-color-down='#AAAAAA' label-kerningoffset='-1' label-heightoffset='1' label-margin-x='10' label-margin-y='10'";

    /// <summary>
    /// Static field initializers run top to bottom, so the string without sound must stay declared
    /// above this one; if it were moved below, it would still be null here and the result would be
    /// only the sound attribute.
    /// </summary>
    public static string htmlFSliceButtonsGenParams = htmlFSliceButtonsGenParamsWithoutSound + " sound='menu0'";

    public static bool SWIPE_MODE_THREES = false;
    public const bool DEBUG_FAKEMAP = false;

    public const bool SHADOWS_RAYS = true;

    public const int KILLS_BIGGER_MONSTER_MIN_KILLS = 25;
    public const float KILLS_BIGGER_MONSTER = 200;

    public const int KILLS_BIGGER_BIGGER_MONSTER_MIN_KILLS = 100;
    /// <summary>
    /// 200 × 6 = 1200, six times KILLS_BIGGER_MONSTER.
    /// </summary>
    public const float KILLS_BIGGER_BIGGER_MONSTER = 200 * 6;

    public const bool PROD_LOGS = false;

    public const int LOWER_ENEMIES_LIFE_MAX_KILLS = 25;

    public const int LOWER_ENEMIES_LIFE_MIN = 7;

    public const int PROGRESS_DATA_VERSION = 0;
    public const int PROGRESS_DATA_MIN_VERSION = 0;

    public const int SPAWN_ENEMIES_PEACE_TIME_MAX_KILLS = 1;
    public const int SPAWN_ENEMIES_PIECE_TIME_MAX_ENEMIES = 2;

    public const bool BETA_TESTS = true;

    public const bool GOOGLE_ANALITYCS = true;
    public const bool FIGHT_ELEMENT_ANIM = true;

    public const int EASIER_ENEMY_DANGER_COUNTDOWN_MAX_KILLS = 10;
    public const float EASIER_ENEMY_DANGER_COUNTDOWN_FACTOR = 1.5f;

    public const float FIRST_WAR_TIME_DURATION_FACTOR = 1.25f;
    public const float tileMerge = 0.3f;

    public const int ADVANCE_DANGER_ZONE_BEFORE_PEACE_TIME_MAX_TURNS = 4;
    public const bool SHOW_FRAMERATE = false;
}
