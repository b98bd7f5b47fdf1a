/*
 * A single shared instance tracks progress across sessions: total play time, the current session
 * id and a cached best kill count, stored in one fixed file. Play time grows by the Time.fixedTime
 * elapsed since a moving mark. The current GameSessionData is created lazily for sessionId, and
 * Restart closes it and moves to the next id. Totals and the best score are rebuilt by loading the
 * saved session files.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;



public class GenericProgressData : IBinarySerializable {

  public static string fileName = "generic_progress.data";
  protected GameSessionData _currentGameSession;
  protected int _maxKills;
  public List<int> listCode = new List<int>();
  /// <summary>
  /// The private constructor loads the progress file, and this is the only instance.
  /// </summary>
  private static readonly GenericProgressData instance =
    new GenericProgressData();
  public int sessionId;
  public float playDuration;
  public float fixedTimeForPlayDurationSinceLastSave;


  GenericProgressData() {
    Load();
  }


  public void Defaults() {
    playDuration = 0;
    sessionId = 0;
    fixedTimeForPlayDurationSinceLastSave = Time.fixedTime;
    _maxKills = -1;
  }


  public void DeserializeSuite(BinaryReader br, int version) {
    version = br.ReadInt32();
    playDuration = (float)br.ReadDouble();
    sessionId = br.ReadInt32();
    // -1 marks the best score as unknown so that maxKills will rebuild it; version 0 records do
    // not store it.
    _maxKills = -1;
    if(version >= 1) _maxKills = br.ReadInt32();
  }


  public void FlushPlayDuration() {
    // For example, with a mark of 100 and fixedTime at 130, 30 is added and the mark moves to 130,
    // so that span is not counted twice.
    playDuration += Time.fixedTime - fixedTimeForPlayDurationSinceLastSave;
    ResumePlayDuration();
  }


  public void GameOver() {
    currentGameSession.Died();
    // The best count is updated before saving so the new record is written with it; maxKills
    // rebuilds an unknown (-1) best from the saved sessions and takes this game's kills if higher.
    _maxKills = maxKills;
    FlushPlayDuration();
    Main.instance.TrySaving(true);
  }


  public GameSessionData GetGlobalGameSessionData() {
    // With sessionId 3, session 0's file is the base, sessions 1 and 2 are loaded and added, and
    // then the in-memory session 3 is added.
    GameSessionData global1PMode = new GameSessionData(0);
    GameSessionData session;
    for(int id=1; id<sessionId; id++) {
      session = new GameSessionData(id);
      global1PMode.Add(session);
    }
    if(sessionId > 0)
      global1PMode.Add(currentGameSession);
    return global1PMode;
  }


  public void Load() {
    BinaryUtils.Load( fileName, this );
  }


  public void ResetCurrentGameSession() {
    _currentGameSession = null;
  }


  public void Restart() {
    // The order matters. The current session is saved with its board removed, then the id is
    // advanced and the cached session dropped, so the next access makes a fresh session. The
    // progress save then keeps the new id.
    FlushPlayDuration();
    currentGameSession.KeepStatsOnly();
    Main.instance.TrySaving(true);
    sessionId++;
    _currentGameSession = null;
    Save(true);
  }


  public void ResumePlayDuration() {
    fixedTimeForPlayDurationSinceLastSave = Time.fixedTime;
  }


  public void Save(bool saveToServer = false) {
    FlushPlayDuration();
    BinaryUtils.Save( fileName, this, saveToServer );
    // Reloading leaves the fields as they were written.
    Load();
  }


  public void SerializeSuite(BinaryWriter bw) {
    bw.Write(1); // version
    bw.Write((double) playDuration);
    bw.Write(sessionId);
    bw.Write(_maxKills);
  }

  public GameSessionData currentGameSession {
    get {
      if ( _currentGameSession == null ) {
        // The flush keeps Instance.playDuration current, since GameSessionData.Defaults reads it
        // as the starting time.
        FlushPlayDuration();
        
        // about current game session
        _currentGameSession = new GameSessionData( sessionId );
      }
      return _currentGameSession;
    }
  }


  public static GenericProgressData Instance {
    get { return instance; }
  }

    public int maxKills {
      get {
        if(_maxKills == -1) {
          GameSessionData globalSession = new GameSessionData(0);
          _maxKills = globalSession.kills;
          GameSessionData session;
          // Saved kills of 4 and 9 cache 9. If the current session has 12 kills, 12 is returned
          // but 9 stays cached.
          for(int id=1; id<sessionId; id++) {
            session = new GameSessionData(id);
            if(session.kills > _maxKills) {
              _maxKills = session.kills;
            }
          }
        }
        int result = _maxKills;
        if(currentGameSession.kills > _maxKills) result = currentGameSession.kills;
        return result;
      }
    }
}
