/*
 * Saved progress for one level, with a fixed-width text encoding. Completed, locked and
 * checkpoints each take four digits, and the time follows from Utilities.EncodeUFloatAsString.
 * New(string) reads the same layout back.
 */
using UnityEngine;
using UnityScript.Lang;

public class LevelStatus : ScriptableObject
{
	[System.Serializable]
	public enum LevelStatusFields
	{
		COMPLETED = 0,
		LOCKED = 1,
		CHECKPOINTS = 2,
		TIME = 3,
	}

	public bool completed;
	public bool locked;
	public int checkpoints;
	public float time;

	public LevelStatus()
	{
	}

	public static LevelStatus New(bool completed, bool locked, int checkpoints, float time)
	{
		LevelStatus status = ScriptableObject.CreateInstance("LevelStatus") as LevelStatus;
		
		status.completed = completed;
		status.locked = locked;
		status.checkpoints = checkpoints;
		status.time = time;
		return status;
	}

	public static LevelStatus New(string data)
	{
		LevelStatus status = ScriptableObject.CreateInstance("LevelStatus") as LevelStatus;
		
		status.completed = LevelStatus.GetInt(data, 0) == 1;
		status.locked = LevelStatus.GetInt(data, 1) == 1;
		status.checkpoints = LevelStatus.GetInt(data, 2);
		status.time = LevelStatus.GetFloat(data, 3);
		return status;
	}

	public static LevelStatus New()
	{
		return LevelStatus.New(false, false, 0, 0f);
	}

	private static int GetInt(string data, int index)
	{
		// Field index times four gives the offset; e.g. index 2, checkpoints, reads characters 8
		// to 11.
		string v = data.Substring(index * 4, 4);
		return UnityBuiltins.parseInt(v);
	}

	private static float GetFloat(string data, int index)
	{
		string v = data.Substring(index * 4, 4);
		int head = UnityBuiltins.parseInt(v);
		v = data.Substring(index * 4 + 4, 4);
		int tail = UnityBuiltins.parseInt(v);
		// Time spans two four-digit fields: "0012" then "0034" gives 12 + 34/100 = 12.34.
		return head + tail / 100f;
	}

	public virtual string Encode()
	{
		string v = string.Empty;
		v = v + (!this.completed ? "0000" : "0001");
		v = v + (!this.locked ? "0000" : "0001");
		// Checkpoints are left-padded with '0', e.g. 7 becomes "0007".
		v = v + (string.Empty + this.checkpoints).PadLeft(4, "0"[0]);
		v = v + Utilities.EncodeUFloatAsString(this.time);
		return v;
	}
}
