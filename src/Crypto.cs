/*
 * Digit substitution cipher driven by lookup tables. Encryption replaces each character with a
 * randomly chosen character from its table entry. Decryption maps each character back through a
 * reverse table built by CreateA1DecryptDict.
 */
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Crypto : ScriptableObject
{
	public static string A1Encrypt(string s, Hashtable d)
	{
		var es = string.Empty;
		for (int c = 0; c < s.Length; c++)
		{
			var ss = s.Substring(c, 1);
			var ds = d[ss] as string;
			var n = Mathf.FloorToInt(UnityEngine.Random.value * ds.Length);
			var ns = ds.Substring(n, 1);
			es += ns;
		}
		return es;
	}

	public static string A1Decrypt(string s, Hashtable d)
	{
		var ds = string.Empty;
		for (int c = 0; c < s.Length; c++)
		{
			var ss = s.Substring(c, 1);
			var es = d[ss] as string;
			ds += es;
		}
		return ds;
	}

	// decryption system: key -> list merged versions
	public static Hashtable CreateA1DecryptDict(Hashtable d)
	{
		var e = new Hashtable();
		var kk = "0123456789";
		for (int k = 0; k < kk.Length; k++)
		{
			var kks = kk.Substring(k, 1);
			var m = d[kks] as string;
			for (int i = 0; i < m.Length; i++)
			{
				var ss = m.Substring(i, 1);
				// Hashtable.Add throws if a character appears under two digits, so each character
				// must decode to exactly one digit.
				e.Add(ss, kks);
			}
		}
		return e;
	}
}
