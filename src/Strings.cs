using System.Collections;
using UnityEngine;

/// <summary>
/// Text table service: every text the game shows, by key, read from Resources/Strings.txt (one
/// KEY=text a line).
/// </summary>
[System.Serializable]
public class Strings : MonoBehaviour {

	static public Strings instance;
	Hashtable table;

	public virtual void Awake() {
		DontDestroyOnLoad(this);
		instance = this;
		table = new Hashtable();
		TextAsset textAsset = Resources.Load("Strings", typeof(TextAsset)) as TextAsset;
		foreach (string line in textAsset.text.Split('\n')) {
			int separator = line.IndexOf("="[0]);
			if (separator > 0)
				table[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
		}
		Debug.Log("Strings initialized");
	}

	/// <summary>
	/// A key missing from the table gives the key itself, so a gap shows on screen.
	/// </summary>
	public virtual string Get(string key) {
		return table.ContainsKey(key) ? table[key] as string : key;
	}
}
