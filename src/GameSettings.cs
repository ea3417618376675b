/*
 * Static table of per-level settings, built once in Awake, keyed by scene name and also reachable
 * by a 1-based level number. AddLevelSettings appends each name to levelNames and stores its
 * settings in levels. A level's number is therefore its position in Awake's call order plus one,
 * and maxLevel ends at 18. Each LevelN method builds one entry with a title key, a time limit, a
 * reference best time and a checkpoint count.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

public class GameSettings : ScriptableObject {

	public static GameSettings instance = ScriptableObject.CreateInstance("GameSettings") as GameSettings;

	/// <summary>
	/// Hashtable.Add throws on a duplicate key, so each scene name may be registered only once.
	/// </summary>
	public Hashtable levels;
	public Array levelNames;

	public int maxLevel;

	public void Awake() {
		levels = new Hashtable();
		levelNames = new Array();
		
		AddLevelSettings("Nivel1", this.Level1());
		AddLevelSettings("Nivel2", this.Level2());
		AddLevelSettings("Nivel3", this.Level3());
		AddLevelSettings("Nivel4", this.Level4());
		AddLevelSettings("Nivel5", this.Level5());
		AddLevelSettings("Nivel6", this.Level6());
		AddLevelSettings("Nivel7", this.Level7());
		AddLevelSettings("Nivel8", this.Level8());
		AddLevelSettings("Nivel9", this.Level9());
		AddLevelSettings("Nivel10", this.Level10());
		AddLevelSettings("Nivel11", this.Level11());
		AddLevelSettings("Nivel12", this.Level12());
		AddLevelSettings("Nivel13", this.Level13());
		AddLevelSettings("Nivel14", this.Level14());
		AddLevelSettings("Nivel15", this.Level15());
		AddLevelSettings("Nivel16", this.Level16());
		AddLevelSettings("Nivel17", this.Level17());
		AddLevelSettings("Nivel18", this.Level18());
	}
	
	void AddLevelSettings(string levelName, LevelSettings settings) {
		this.levelNames.push(levelName);
		this.levels.Add(levelName, settings);
		// maxLevel starts at 0 and counts registrations.
		maxLevel++;
	}

	public string GetNameForLevelNumber(int levelNumber) {
		// Level numbers are 1-based, e.g. 1 maps to index 0, "Nivel1".
		int index = levelNumber - 1;
		return this.levelNames[index] as string;
	}
	
	public int GetNumberForLevelName(string levelName) {
		for (int i = 0; i < this.levelNames.length; i++) {
			string ln = this.levelNames[i] as string;
			// Linear scan, e.g. "Nivel3" sits at index 2 and returns 3.
			if (levelName == ln) return i + 1;
		}
		
		// Unknown names fall back to the last scene index, the same index Game uses for the menu.
		return Application.levelCount - 1;
	}
	
	public int GetNextLevelNumber() {
		int actualLevelNumber = GetNumberForLevelName(Application.loadedLevelName);
		// For "Nivel3" this gives 4; a result of 0 or less maps to 0.
		return (actualLevelNumber <= 0) ? 0 : actualLevelNumber + 1;
	}

	public LevelSettings GetSettingsForCurrentLevel() {
		return GetSettingsForLevel(Application.loadedLevelName);
	}
	
	public LevelSettings GetSettingsForLevel(string levelName) {
		// Returns null for a name that was never registered.
		return this.levels[levelName] as LevelSettings;
	}
	public LevelSettings GetSettingsForLevel(int levelNumber) {
		string levelName = GetNameForLevelNumber(levelNumber);
		return GetSettingsForLevel(levelName);
	}
	
	LevelSettings Level1() {
		LevelSettings li1 = LevelSettings.New("LEVEL1_TITLE");
		// maxTime becomes the timer limit in RestartLevel; here the best time leaves 64.7 to
		// spare.
		li1.maxTime = 100;
		li1.bestTime = 35.3f;
		li1.checkpoints = 2;
		return li1;
	}

	LevelSettings Level2() {
		LevelSettings li2 = LevelSettings.New("LEVEL2_TITLE");
		li2.maxTime = 75;
		li2.bestTime = 48f;
		li2.checkpoints = 2;
		return li2;
	}
	
	LevelSettings Level3() {
		LevelSettings li3 = LevelSettings.New("LEVEL3_TITLE");
		li3.maxTime = 75;
		li3.bestTime = 31.2f;
		li3.checkpoints = 3;
		return li3;
	}
	
	LevelSettings Level4() {
		LevelSettings li = LevelSettings.New("LEVEL4_TITLE");
		li.maxTime = 65;
		li.bestTime = 50.5f;
		li.checkpoints = 2;
		return li;
	}
	
	LevelSettings Level5() {
		LevelSettings li = LevelSettings.New("LEVEL5_TITLE");
		li.maxTime = 100;
		li.bestTime = 31.5f;
		li.checkpoints = 2;
		return li;
	}
	
	LevelSettings Level6() {
		LevelSettings li = LevelSettings.New("LEVEL6_TITLE");
		li.maxTime = 100;
		li.bestTime = 42.6f;
		li.checkpoints = 2;
		return li;
	}
	
	LevelSettings Level7() {
		LevelSettings li = LevelSettings.New("LEVEL7_TITLE");
		li.maxTime = 120;
		li.bestTime = 37.1f;
		li.checkpoints = 3;
		return li;
	}
	
	LevelSettings Level8() {
		LevelSettings li = LevelSettings.New("LEVEL8_TITLE");
		li.maxTime = 100;
		// Whole-number best time; 36 under the limit of 100.
		li.bestTime = 64;
		li.checkpoints = 4;
		return li;
	}
	
	LevelSettings Level9() {
		LevelSettings li = LevelSettings.New("LEVEL9_TITLE");
		li.maxTime = 120;
		li.bestTime = 86.1f;
		li.checkpoints = 3;
		return li;
	}

	LevelSettings Level10() {
		LevelSettings li = LevelSettings.New("LEVEL10_TITLE");
		li.maxTime = 130;
		li.bestTime = 87.2f;
		li.checkpoints = 3;
		return li;
	}
	
	LevelSettings Level11() {
		LevelSettings li = LevelSettings.New("LEVEL11_TITLE");
		li.maxTime = 110;
		li.bestTime = 57.9f;
		li.checkpoints = 2;
		return li;
	}
	
	LevelSettings Level12() {
		LevelSettings li = LevelSettings.New("LEVEL12_TITLE");
		li.maxTime = 120;
		li.bestTime = 67.7f;
		li.checkpoints = 3;
		return li;
	}

	LevelSettings Level13() {
		LevelSettings li = LevelSettings.New("LEVEL13_TITLE");
		li.maxTime = 130;
		// The tightest margin so far: 110.5 out of 130.
		li.bestTime = 110.5f;
		li.checkpoints = 5;
		return li;
	}

	LevelSettings Level14() {
		LevelSettings li = LevelSettings.New("LEVEL14_TITLE");
		li.maxTime = 130;
		li.bestTime = 103.1f;
		li.checkpoints = 3;
		return li;
	}
	
	LevelSettings Level15() {
		LevelSettings li = LevelSettings.New("LEVEL15_TITLE");
		li.maxTime = 160;
		// Only 11 left between the best time of 149 and the limit of 160.
		li.bestTime = 149.0f;
		li.checkpoints = 5;
		return li;
	}
	
	LevelSettings Level16() {
		LevelSettings li = LevelSettings.New("LEVEL16_TITLE");
		li.maxTime = 120;
		li.bestTime = 108.8f;
		li.checkpoints = 5;
		return li;
	}
	
	LevelSettings Level17() {
		LevelSettings li = LevelSettings.New("LEVEL17_TITLE");
		li.maxTime = 190;
		li.bestTime = 124.5f;
		li.checkpoints = 4;
		return li;
	}
	
	LevelSettings Level18() {
		LevelSettings li = LevelSettings.New("LEVEL18_TITLE");
		// Longest limit of all the levels, 230.
		li.maxTime = 230;
		li.bestTime = 146.4f;
		li.checkpoints = 5;
		return li;
	}
}
