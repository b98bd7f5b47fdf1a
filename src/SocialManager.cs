/*
 * Keeps best and pending scores and achievements for the platform social service, stores them in a
 * binary file and reads leaderboard and achievement definitions from a JSON resource. Load must
 * run first: it resets every map, restores saved values, reads the definitions and starts
 * authentication, whose success goes on to load achievements. Save writes the maps back in the
 * order DeserializeSuite reads them.
 */
using UnityEngine;
using System.Collections.Generic;

using System.IO;

using UnityEngine.SocialPlatforms;

public class SocialManager
{
	#region Singleton

	SocialManager(){}

	static readonly SocialManager instance = new SocialManager();

	public static SocialManager Instance
	{
		get
		{
			return instance;
		}
	}

	#endregion

	static string	FILE_NAME = "socialtobesent.bin";

	/// <summary>
	/// Tick count of the last report, or -1 while none has been recorded.
	/// </summary>
	protected long _lastSendReport = -1;

	Dictionary<string, double> 	_bestScores;
	Dictionary<string, double> 	_scorestoretport;
	
	Dictionary<string, double> 	_bestAchievements;
	Dictionary<string, double> 	_achievementstoretport;

	Dictionary<string, SocialItem>	_leaderboards;
	Dictionary<string, SocialItem>	_achievements;

	public void Authenticate()
	{
		if ( !PlatformValid() )
			return;

		Social.localUser.Authenticate( ProcessAuthentication );
	}

	protected void CheckSendToReport()
	{
		long curNow = System.DateTime.UtcNow.Ticks;

		// One tick is 100 ns, so 300 * 1000000 ticks is 30 seconds; the timestamp moves only when
		// it is unset or older than that.
		if ( _lastSendReport == -1 || curNow - _lastSendReport > 300 * 1000000 )
			_lastSendReport = curNow;
	}

	protected void Defaults()
	{
		_bestScores				= new Dictionary<string, double>();
		_scorestoretport		= new Dictionary<string, double>();
		_bestAchievements		= new Dictionary<string, double>();
		_achievementstoretport	= new Dictionary<string, double>();
		_leaderboards			= new Dictionary<string, SocialItem>();
		_achievements			= new Dictionary<string, SocialItem>();
	}

	public void DeserializeSuite( BinaryReader br )
	{
		// Saved data starts with a format version; version 0 data has no best-achievements map,
		// which then keeps the empty map from Defaults. The read order must match SerializeSuite
		// because the stream has no field markers.
		int headerVersion			= br.ReadInt32();
		_bestScores					= BinaryUtils.ReadDicoStringDouble( br );
		_scorestoretport			= BinaryUtils.ReadDicoStringDouble( br );

		if ( headerVersion >= 1 )
		  _bestAchievements			= BinaryUtils.ReadDicoStringDouble( br );
		_achievementstoretport		= BinaryUtils.ReadDicoStringDouble( br );
	}

	public void Load()
	{
		byte[] bytes 				= FileUtils.Load( FILE_NAME );

		// Resetting before deserializing means a missing file (null bytes) leaves empty maps, not
		// values from an earlier Load.
		Defaults();
		if ( bytes != null )
		{
			using ( var stream = new MemoryStream( bytes ))
			{
				using ( var br = new BinaryReader( stream ))
				{ 
					DeserializeSuite( br );
				}
			}
		}

		TextAsset	tAssetLevelJson = (TextAsset)Resources.Load("Levels/Social", typeof(TextAsset));
		// The resource must hold "leaderboards" and "achievements" lists; a missing resource or
		// key makes this method throw.
		Dictionary<string,object> definitions = tAssetLevelJson.text.dictionaryFromJson();
		Resources.UnloadAsset( tAssetLevelJson );

		foreach ( Dictionary<string, object> def in (List<object>)definitions["leaderboards"] )
		{
			SocialItem sitem = new SocialItem( def );
			
			// Add throws on a duplicate id; Defaults emptied the map, so a second Load does not
			// collide with the first.
			_leaderboards.Add( sitem.id, sitem );
		}
		
		foreach ( Dictionary<string, object> def in (List<object>)definitions["achievements"] )
		{
			SocialItem sitem = new SocialItem( def );
			
			_achievements.Add( sitem.id, sitem );
		}
		
		Authenticate();
	}

	public bool PlatformValid()
	{
		// Only Android, iPhone and macOS players use the social service; on any other platform
		// authentication is skipped.
		if (Application.platform != RuntimePlatform.Android &&
		    Application.platform != RuntimePlatform.IPhonePlayer &&
		    Application.platform != RuntimePlatform.OSXPlayer)
		{
			return false;
		}
		return true;
	}

	void ProcessAuthentication (bool success) 
	{
        if ( success )
        {
			Social.LoadAchievements(ProcessLoadedAchievements);
        }
    }

	void ProcessLoadedAchievements (IAchievement[] achievements) 
	{
		CheckSendToReport();
	}

	public bool ReportAchievement( double progress, string achievementID, bool force = false ) 
	{
		return true;
	}

	public bool ReportScore( long score, string leaderboardID, bool force = false )
	{
		return true;
	}

	public void Save()
	{
		using ( var stream = new MemoryStream() )
		{
			using ( var bw = new BinaryWriter( stream ))
			{ 
				SerializeSuite( bw );
				FileUtils.Save( FILE_NAME, stream.ToArray() );
			}
		}
	}

	
	protected void SendToReport()
	{
		_lastSendReport						= System.DateTime.UtcNow.Ticks;

		// Iterating over copies lets the report calls change the pending maps without invalidating
		// the enumerators.
		Dictionary<string, double> pending = new Dictionary<string, double>( _scorestoretport );
		foreach ( var entry in pending )
		{
			// The cast drops any fractional part, e.g. 1234.9 is sent as 1234.
			ReportScore( (long)entry.Value, entry.Key );
		}

		pending = new Dictionary<string, double>( _achievementstoretport );
		foreach ( var entry in pending )
		{
			ReportAchievement( entry.Value, entry.Key );
		}
	}

	public void SerializeSuite( BinaryWriter bw )
	{
		bw.Write(1);
		BinaryUtils.Write(_bestScores, bw);
		BinaryUtils.Write(_scorestoretport, bw);
		BinaryUtils.Write(_bestAchievements, bw);
		BinaryUtils.Write(_achievementstoretport, bw);
	}

	public void ShowAchievements()
	{
		Social.ShowAchievementsUI();
	}

	public void ShowLeaderboards()
	{
		
		Social.ShowLeaderboardUI();
	}

}
