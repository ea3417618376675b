/*
 * Keeps the player's progress as one shared object: the current level number, one LevelStatus per
 * level, the crown count and a first-play flag. Awake builds a default save string and reads the
 * stored one from PlayerPrefs, decrypting it unless it starts with "0". It then parses a
 * four-digit current level followed by one 20-character record per level, recomputes crowns and
 * writes everything back. During play, a level's record is copied into currentStatus, merged back
 * after a run, and Save persists it, so the layout Save writes must stay the one Awake parses.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[System.Serializable]
public class GameStatus : ScriptableObject {

	public int currentLevel; // The current level.
	// One per level.
	public Array/*LevelStatuses*/ levels;
	/// <summary>
	/// Scratch record for the run in progress; InitCurrentLevelStatus seeds it and
	/// UpdateCurrentLevelStatus merges it back into levels.
	/// </summary>
	public LevelStatus/*LevelStatus*/ currentStatus;
	/// <summary>
	/// GoalController stores here the level's recorded time from before the finished run is merged.
	/// </summary>
	public float oldBestTime;
	/// <summary>
	/// Counts how many of the first maxLevel-1 levels still miss their crown target; at zero the
	/// last level unlocks.
	/// </summary>
	public int crownsLeft;
	public bool firstPlay;
	static public GameStatus instance = ScriptableObject.CreateInstance("GameStatus") as GameStatus;
	string dataKey = "data";
	Hashtable encryptDict;
	Hashtable decryptDict;
	string firstPlayKey = "firstplay";

	private int menuLevel; // DO NOT MODIFY the Menu as the last level.

	// Constructor
	public GameStatus() {
	}

	// Logic

	public virtual void Awake() {
		DontDestroyOnLoad(this);
		// The menu is taken to be the last scene in the build.
		menuLevel = Application.levelCount - 1; // DO NOT MODIFY the Menu as the last level.
		// A missing key counts as first play; any stored value other than "Y" counts as not.
		firstPlay = PlayerPrefs.GetString(firstPlayKey, "Y") == "Y";
		// The encrypt table must exist before the decrypt table is derived from it and before the
		// default data is encrypted below.
		InitEncryptDict();
		decryptDict = Crypto.CreateA1DecryptDict(encryptDict);
		int loadedLevel = GameSettings.instance.GetNumberForLevelName(Application.loadedLevelName);
		bool bLoadedLevelIsMenu = (loadedLevel == menuLevel);
		// The default save is current level "0001" plus default records, encrypted like a real
		// save so it goes through the same decrypt path.
		var defaultData = "";
		defaultData += EncodeUInt(1);
		defaultData += DefaultLevelStatuses();
		defaultData = Crypto.A1Encrypt(defaultData, encryptDict);
		var data = PlayerPrefs.GetString(dataKey, defaultData);
		// Data whose first character is "0" is parsed as plain text; anything else is decrypted
		// first.
		if (data.Substring(0, 1) != "0") {
			data = Crypto.A1Decrypt(data, decryptDict);
		}
		// From the menu the stored level is resumed; inside a level scene that scene's own number
		// wins.
		currentLevel = (bLoadedLevelIsMenu ? GetInt(data, 0) : loadedLevel); // Can restart level number 0!
		levels = new Array();
		var count = GameSettings.instance.maxLevel;
		for (var i = 0; i < count; i++) {
			// Record i starts after the four-digit level field, e.g. level 3 (i = 2) spans
			// characters 44 to 63.
			var s = data.Substring(4+i*20, 20);
			var level = LevelStatus.New(s);
			levels.push(level);
		}
		currentStatus = LevelStatus.New();
		UpdateCrowns();
		// Saving right away writes the parsed state back encrypted, along with the possibly
		// changed current level.
		Save();
	}

	void InitEncryptDict() {
		encryptDict = new Hashtable();
		encryptDict.Add("0", "qwertyTYUIOPLKJ");
		encryptDict.Add("1", "uiop*");
		encryptDict.Add("2", "asdfg");
		encryptDict.Add("3", "hjklç");
		encryptDict.Add("4", "zxcvb");
		encryptDict.Add("5", "nm,.-");
		encryptDict.Add("6", "12345");
		encryptDict.Add("7", "67890");
		encryptDict.Add("8", "QAWSD");
		encryptDict.Add("9", "EXCR=");
	}

	/// <summary>
	/// Each record is three four-character fields and the encoded maxTime from that level's
	/// settings. The second field is 0000 for level 1 and 0001 for every later level. Each record
	/// must total 20 characters, because Awake cuts records at that width.
	/// </summary>
	string DefaultLevelStatuses() {
		string encodedLevelStatuses = "";
		var ls = GameSettings.instance.GetSettingsForLevel(1);
	    encodedLevelStatuses += "0000";
		encodedLevelStatuses += "0000";
		encodedLevelStatuses += "0000";  // checkpoint
		encodedLevelStatuses += Utilities.EncodeUFloatAsString(ls.maxTime);
		for (var i = 0; i < GameSettings.instance.maxLevel - 1; i++) {
			ls = GameSettings.instance.GetSettingsForLevel(i + 2);
			encodedLevelStatuses += "0000";
			encodedLevelStatuses += "0001";
			encodedLevelStatuses += "0000";  // checkpoint
			encodedLevelStatuses += Utilities.EncodeUFloatAsString(ls.maxTime);
		}
		return encodedLevelStatuses;
	}

	/// <summary>
	/// Zero-pads to four characters, e.g. 7 gives "0007"; values above 9999 come out longer and
	/// would shift every later offset.
	/// </summary>
	string EncodeUInt(int i) {
		return (""+i).PadLeft(4, "0"[0]);
	}

	/// <summary>
	/// Reads the index-th four-character field; index 0 is the stored current level.
	/// </summary>
	int GetInt(string data, int index) {
		var ss = data.Substring(index*4, 4);
		return UnityBuiltins.parseInt(ss);
	}

	string EncodeLevelStatuses() {
		string encodedLevelStatuses = "";
		// Writes one record per level; this must match the count read back in Awake.
		for (var i = 0; i < GameSettings.instance.maxLevel; i++) {
			var level = levels[i] as LevelStatus;
			var encoded = level.Encode();
			encodedLevelStatuses = encodedLevelStatuses + encoded;
		}
		return encodedLevelStatuses;
	}

	/// <summary>
	/// Writes the same layout Awake parses: the current level, then one record per level, always
	/// encrypted.
	/// </summary>
	public virtual void Save() {
		var data = "";
		data += EncodeUInt(currentLevel);
		data += EncodeLevelStatuses();
		data = Crypto.A1Encrypt(data, encryptDict);
		PlayerPrefs.SetString(dataKey, data);
		PlayerPrefs.Save();
	}

	public virtual void SaveFirstPlay() {
		firstPlay = false;
		PlayerPrefs.SetString(firstPlayKey, "N");
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Level numbers are 1-based, so level 1 is levels[0].
	/// </summary>
	public virtual LevelStatus GetStatusForLevelNumber(int levelNumber) {
		return levels[levelNumber - 1] as LevelStatus;
	}

	public virtual void InitCurrentLevelStatus() {
		var l = GetStatusForLevelNumber(currentLevel);
		currentStatus.time = l.time;
		currentStatus.checkpoints = l.checkpoints;
	}

	/// <summary>
	/// Marks the level completed. With equal checkpoints it keeps the faster time, and with more
	/// checkpoints it replaces both values. Fewer checkpoints leave the record alone. E.g. stored 3
	/// at 40s: a run of 3 at 38s gives 38s, a run of 4 at 50s gives 4 at 50s.
	/// </summary>
	public virtual void UpdateCurrentLevelStatus() {
		var level = levels[currentLevel - 1] as LevelStatus;
		level.completed = true;
		if (currentStatus.checkpoints == level.checkpoints) {
			if (currentStatus.time < level.time) {
				level.time = currentStatus.time;
			}
		} else if (currentStatus.checkpoints > level.checkpoints) {
			level.time = currentStatus.time;
			level.checkpoints = currentStatus.checkpoints;
		}
	}
		
	/// <summary>
	/// Traced through the branches, this returns false only when the next level is the last one and
	/// crowns remain. Any earlier level returns true after unlocking it if needed. When crownsLeft
	/// is zero, the last level is unlocked too.
	/// </summary>
	public virtual bool UnlockNextLevel() {
		var next = currentLevel + 1;
		LevelStatus nextLevelStatus = null;
		if (next < GameSettings.instance.maxLevel) {
			nextLevelStatus = levels[next - 1] as LevelStatus;
			if (nextLevelStatus.locked) {
				nextLevelStatus.locked = false;
				return true;
			} else if (crownsLeft == 0) {
				nextLevelStatus = levels[GameSettings.instance.maxLevel - 1] as LevelStatus;
				nextLevelStatus.locked = false;
			} else {
				return true;
			}
		} else if (next == GameSettings.instance.maxLevel) {
			if (crownsLeft == 0) {
				nextLevelStatus = levels[GameSettings.instance.maxLevel - 1] as LevelStatus;
				nextLevelStatus.locked = false;
			} else {
				return false;
			}
		} else {
			return true;
		}
		return !nextLevelStatus.locked;
	}

	/// <summary>
	/// A level earns its crown when its time is at most bestTime and its checkpoints equal the
	/// target. E.g. with maxLevel 10, nine levels can be crowned; seven earned leaves crownsLeft at
	/// 2.
	/// </summary>
	public virtual void UpdateCrowns() {
		var gs = GameSettings.instance;
		var count = gs.maxLevel;
		crownsLeft = count - 1;
		for (var i = 0; i < count - 1; i++) {
			var s = gs.GetSettingsForLevel(i + 1);
			var status = GetStatusForLevelNumber(i + 1);
			if (status.time <= s.bestTime && status.checkpoints == s.checkpoints) {
				crownsLeft--;
			}
		}
		if (crownsLeft == 0) {
			var level = GetStatusForLevelNumber(count);
			level.locked = false;
		}
	}

	/// <summary>
	/// Leaves level 1 short of its crown and marks every other crownable level completed, crowned
	/// and unlocked. crownsLeft and the saved data change only when UpdateCrowns and Save run.
	/// </summary>
	public virtual void Test1() {
		var gs = GameSettings.instance;
		var count = gs.maxLevel;
		for (var i = 0; i < count - 1; i++) {
			var s = gs.GetSettingsForLevel(i + 1);
			var status = GetStatusForLevelNumber(i + 1);
			if (i == 0) {
				status.time = s.bestTime + 1f;
				status.checkpoints = s.checkpoints - 1;
			} else {
				status.completed = true;
				status.time = s.bestTime - 1f;
				status.checkpoints = s.checkpoints;
				status.locked = false;
			}
		}
	}

	/// <summary>
	/// Like Test1, but level 18 (i == 17) is the one left short; that branch runs only when
	/// maxLevel is at least 19.
	/// </summary>
	public virtual void Test2() {
		var gs = GameSettings.instance;
		var count = gs.maxLevel;
		for (var i = 0; i < count - 1; i++) {
			var s = gs.GetSettingsForLevel(i + 1);
			var status = GetStatusForLevelNumber(i + 1);
			if (i == 17) {
				status.time = s.bestTime + 1f;
				status.checkpoints = s.checkpoints - 1;
				status.locked = false;
			} else {
				status.completed = true;
				status.time = s.bestTime - 1f;
				status.checkpoints = s.checkpoints;
				status.locked = false;
			}
		}
	}

}
