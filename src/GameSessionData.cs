/*
 * Holds one game session's counters, pick tallies, play-time marks and board tiles, and stores
 * them as a versioned binary record. Both constructors set the file name from the session id or
 * take the one given, then load at once through BinaryUtils. Save copies the grid's tile array and
 * the global play time before writing, and Inject later puts loaded tiles back into a grid. Add
 * merges another session's counters so many sessions can be totalled, and ToJson builds a summary
 * string by hand.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System;



/**
 * Current game history.
 * The history includes stats, time, play duration, moved tiles.
 */

public class GameSessionData : IBinarySerializable {

  public int turns;
  public int kills;
  public int rewindCount;
  public int lastRewindTurn;
  public Dictionary<int, int> weaponPicks;
  public Dictionary<int,int> shieldPicks;
  public Dictionary<int, int> foodPicks;
  public Dictionary<int, int> enemyKills;
  public float startingPlayDuration;
  public float endingPlayDuration;
  public long dateTicks;
  public GridTile[] tiles;
  public int dayCountdown, maxDayCount, maxNightTilesCount;
  public int enemyCountdown, dangerZoneCountdown;
  public int died;
  public int bossOn;
  protected int _sessionId;
  protected string _baseFileName;
  public string _fileName;
  public int currentHeroIndex;
  public int playMode;
  public int currentHeroTurns;

  public const int PLAY_MODE_1P = 0;
  public const int PLAY_MODE_2P = 1;

  public GameSessionData( int sessionId ) {
    _sessionId = sessionId;
    _baseFileName = "gamesession" + _sessionId;
    _fileName = _baseFileName + ".data";
    Load();
  }


  public GameSessionData( int sessionId, string fileName ) {
    _sessionId = sessionId;
    _fileName = fileName;
    Load();
  }


  /// <summary>
  /// The version argument is replaced by the first int in the stream, which SerializeSuite writes.
  /// Reads must keep exactly the write order. For example, a version 4 record sets maxDayCount to
  /// 20 and maxNightTilesCount to 1, reads enemyKills, and gets rewind defaults. Fields that an
  /// older version lacks and that have no else branch keep the values they had before the call.
  /// </summary>
  public void DeserializeSuite(BinaryReader br, int version) {
    version = br.ReadInt32();
    kills = br.ReadInt32();
    dayCountdown = br.ReadInt32();
    if(version >= 5)
      maxDayCount = br.ReadInt32();
    else maxDayCount = 20;
    if(version >= 7) 
      maxNightTilesCount = br.ReadInt32();
    else maxNightTilesCount = 1;
    if(version >= 2) {
      enemyCountdown = br.ReadInt32();
      dangerZoneCountdown = br.ReadInt32();
      if(version >= 3) {
        bossOn = br.ReadInt32();
      }
    }
    if(version >= 8) {
      currentHeroIndex = br.ReadInt32();
    }
    if(version >= 9) {
      playMode = br.ReadInt32();
    }
    if(version >= 10) {
      currentHeroTurns = br.ReadInt32();
    }
    if(version >= 1) {
      turns = br.ReadInt32();
      weaponPicks = BinaryUtils.ReadDicoIntInt(br);
      shieldPicks = BinaryUtils.ReadDicoIntInt(br);
      foodPicks = BinaryUtils.ReadDicoIntInt(br);
      if (version >= 4) enemyKills = BinaryUtils.ReadDicoIntInt(br);
      startingPlayDuration = (float) br.ReadDouble();
      endingPlayDuration = (float) br.ReadDouble();
      dateTicks = br.ReadInt64();
    }

    // Each slot has a presence flag. A false flag leaves that index null, so the positions match
    // grid.tiles index for index.
    int n = br.ReadInt32();
    tiles = new GridTile[n];
    for ( int k = 0; k < n; k++ ) {
      if ( br.ReadBoolean() == true ) {
        int r = br.ReadInt32();
        int c = br.ReadInt32();
        // The row and column come before the tile body. The tile is built with a null grid, and
        // Inject attaches the real grid.
        tiles[ k ] =
          GridTile.GetGridTileDeserializeSuite( null, r, c, br, false );
      } else {
      }
    }
    
    if(version >= 6) {
      rewindCount = br.ReadInt32();
      lastRewindTurn = br.ReadInt32();
    } else {
      rewindCount = 0;
      lastRewindTurn = -1;
    }
  }

  // Stats add
  public void Add(GameSessionData sessionAdd) {
    kills += sessionAdd.kills;
    died += sessionAdd.died;
    turns += sessionAdd.turns;
    rewindCount += sessionAdd.rewindCount;
    foreach(KeyValuePair<int, int> kv in sessionAdd.weaponPicks) {
      if(!weaponPicks.ContainsKey(kv.Key)) {
        weaponPicks.Add(kv.Key, 0);
      }
      weaponPicks[kv.Key] += kv.Value;
    }
    foreach(KeyValuePair<int, int> kv in sessionAdd.shieldPicks) {
      if(!shieldPicks.ContainsKey(kv.Key)) {
        shieldPicks.Add(kv.Key, 0);
      }
      shieldPicks[kv.Key] += kv.Value;
    }
    foreach(KeyValuePair<int, int> kv in sessionAdd.foodPicks) {
      if(!foodPicks.ContainsKey(kv.Key)) {
        foodPicks.Add(kv.Key, 0);
      }
      foodPicks[kv.Key] += kv.Value;
    }
    foreach(KeyValuePair<int, int> kv in sessionAdd.enemyKills) {
      if(!enemyKills.ContainsKey(kv.Key)) {
        enemyKills.Add(kv.Key, 0);
      }
      enemyKills[kv.Key] += kv.Value;
    }
  }


  public void Defaults() {
    tiles = new GridTile[ 0 ];
    kills = turns = 0;
    dayCountdown = 0;
    playMode = PLAY_MODE_1P;
    currentHeroIndex = currentHeroTurns = 0;
    maxDayCount = 20;
    maxNightTilesCount = 1;
    // Both countdowns start at int.MaxValue, the largest int.
    enemyCountdown = dangerZoneCountdown = int.MaxValue;
    bossOn = 0;
    died = 0;
    rewindCount = 0;
    lastRewindTurn = -1;
    weaponPicks = new Dictionary<int, int>();
    shieldPicks = new Dictionary<int, int>();
    foodPicks = new Dictionary<int, int>();
    enemyKills = new Dictionary<int, int>();
    // Start and end both take the current global play time. Until Save moves the end forward,
    // ToJson reports a duration of 0.
    startingPlayDuration = endingPlayDuration =
      GenericProgressData.Instance.playDuration;
    dateTicks = DateTime.UtcNow.Ticks;
  }


  public void Died() {
    died = 1;
  }


  /// <summary>
  /// Every slot is copied to the same index of grid.tiles, nulls included, so grid.tiles must hold
  /// at least tiles.Length entries.
  /// </summary>
  public void Inject(Grid grid) {
    int n = tiles.Length;
    for ( int k = 0; k < n; k++) {
      GridTile gridTile = tiles[ k ];
      if ( gridTile != null ) {
        gridTile.grid = grid;
        gridTile.CreateViewHierarchy();
        gridTile.GoTo( gridTile.r, gridTile.c, true, -1 );
        // Copying the goal coordinates to x and y puts the tile at its goal position straight
        // away.
        gridTile.x = gridTile.xGoal;
        gridTile.y = gridTile.yGoal;
      }
      grid.tiles[ k ] = gridTile;
    }
  }


  public bool is1PMode() { return playMode == PLAY_MODE_1P; }
  public bool is2PMode() { return playMode == PLAY_MODE_2P; }


  public bool IsEmpty() {
    // This is true after Defaults or KeepStatsOnly, because both leave an empty tile array.
    return tiles.Length == 0 ;
  }


  public void KeepStatsOnly() {
    // This drops the board but keeps every counter and tally for the next write.
    tiles = new GridTile[ 0 ];
  }


  public void deleteCurrentSession() {
    FileUtils.Delete(_fileName);
  }


  public void KillEnemy(int level) {
    kills++;
    PickItem(ref enemyKills, level);
  }


  public void Load() {
    BinaryUtils.Load( _fileName, this );
  }


  public void PickFood(int level) {
    PickItem(ref foodPicks, level);
  }


  public void PickItem(
    ref Dictionary<int, int> dico,
    int level) {
      // On the first pick of a level, 0 is inserted and then incremented, so the count becomes 1.
      if(!dico.ContainsKey(level)) {
        dico.Add(level, 0);
      } 
      dico[level] += 1;
  }


  public void PickShield(int level) {
    PickItem(ref shieldPicks, level);
  }


  public void PickWeapon(int level) {
    PickItem(ref weaponPicks, level);
  }


  public int playersCount() {
    if(is2PMode()) return 2;
    else return 1;
  }
  

  public void Reset() {
    // The saved file is removed and the fields are reloaded into this same instance.
    FileUtils.Delete( _fileName );
    Load();
  }


  public void Save(Grid grid, bool saveToServer = false) {
    // The global playDuration is only as recent as its last flush.
    endingPlayDuration = GenericProgressData.Instance.playDuration;
    tiles = grid.tiles; // Be careful about grid.tiles = new array! 
    BinaryUtils.Save( _fileName, this, saveToServer );
  }


  public void SerializeSuite(BinaryWriter bw) {
    // A new field must go under a higher version number, with a matching version branch in
    // DeserializeSuite.
    bw.Write(10); // version
    bw.Write(kills);
    bw.Write(dayCountdown);
    bw.Write(maxDayCount);
    bw.Write(maxNightTilesCount);
    bw.Write(enemyCountdown);
    bw.Write(dangerZoneCountdown);
    bw.Write(bossOn);
    bw.Write(currentHeroIndex);
    bw.Write(playMode);
    bw.Write(currentHeroTurns);
    bw.Write(turns);
    BinaryUtils.Write( weaponPicks, bw );
    BinaryUtils.Write( shieldPicks, bw );
    BinaryUtils.Write( foodPicks, bw );
    BinaryUtils.Write( enemyKills, bw );
    bw.Write( (double)startingPlayDuration );
    bw.Write( (double)endingPlayDuration );
    bw.Write( dateTicks );

    int n = tiles.Length;
    bw.Write( n );
    foreach ( GridTile gridTile in tiles ) {
      if ( gridTile == null ) {
        bw.Write( false );
      } else {
        bw.Write( true );
        bw.Write( gridTile.r );
        bw.Write( gridTile.c );
        gridTile.SerializeSuite( bw );
      }
    }
    
    // The rewind fields are written after the tiles to match the reader's order.
    bw.Write(rewindCount);
    bw.Write(lastRewindTurn);
  }

  public string ToJson() {
    string s ="{\"sessionId\":" + _sessionId + ",\"kills\":" + kills;
    s += ",\"turns\":" + turns;
    s += ",\"died\":" + died;
    s += ",\"rewinds\":" + rewindCount;
    // The UTC ticks are shown as a local short date, which follows the current culture's format.
    s += ",\"started\":\"" + new System.DateTime(dateTicks).ToLocalTime().ToShortDateString( ) + '"';
    // InvariantCulture keeps the decimal separator as '.' whatever the device locale.
    s += ",\"durationSeconds\":" + ( endingPlayDuration - startingPlayDuration ).ToString( System.Globalization.CultureInfo.InvariantCulture );
    s += ",\"weapon_picks\":{";
    bool first = true;
    foreach (KeyValuePair<int, int> kv in weaponPicks) {
      if(!first)
        s += ",";
      // Integer levels become string keys with a "v_" prefix, for example level 3 with 2 picks
      // gives "v_3":2.
      s += "\"v_" + kv.Key + "\":" + kv.Value;
      first = false;
    }
    s += "},\"shield_picks\":{";
    first = true;
    foreach (KeyValuePair<int, int> kv in shieldPicks) {
      if(!first)
        s += ",";
      s += "\"v_" + kv.Key + "\":" + kv.Value;
      first = false;
    }
    s += "},\"food_picks\":{";
    first = true;
    foreach (KeyValuePair<int, int> kv in foodPicks) {
      if(!first)
        s += ",";
      s += "\"v_" + kv.Key + "\":" + kv.Value;
      first = false;
    }
    s += "},\"enemy_kills\":{";
    first = true;
    foreach (KeyValuePair<int, int> kv in enemyKills) {
      if(!first)
        s += ",";
      s += "\"v_" + kv.Key + "\":" + kv.Value;
      first = false;
    }
    return s + "}}";
  }

  public int sessionId {
    get { return _sessionId; }
  }
}
