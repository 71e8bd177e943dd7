using PlayerPrefs = PreviewLabs.PlayerPrefs;

/// <summary>
/// The game's save: every value goes to the PreviewLabs store, which keeps it as text, so a number
/// that arrived as text (server settings, coupons) reads back through GetInt and GetFloat. Missing
/// ints read 0 and missing strings read empty unless a default is given. Nothing reaches the file
/// until FlushSave.
/// </summary>
public static class fs
{
	public static int GetInt(string key) { return PlayerPrefs.GetInt(key, 0); }
	public static int GetInt(string key, int def) { return PlayerPrefs.GetInt(key, def); }
	public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }

	public static float GetFloat(string key, float def) { return PlayerPrefs.GetFloat(key, def); }
	public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }

	public static string GetString(string key) { return PlayerPrefs.GetString(key, string.Empty); }
	public static string GetString(string key, string def) { return PlayerPrefs.GetString(key, def); }
	public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }

	public static void FlushSave() { PlayerPrefs.Flush(0, true); }

	/// <summary>Forgets every saved value and writes the empty save.</summary>
	public static void DoReset()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Flush(0, true);
	}

	/// <summary>
	/// Format: one entry a line (LF or CRLF), each "key=value", split at the first '='; the key is
	/// trimmed, the value kept as it is (it may hold spaces, ';' and '=', so a hint or a message
	/// text fits on its line). Lines without '=' or with an empty key are skipped. Every value is
	/// stored as a string, e.g. "srvCuponAur=25" then reads 25 through GetInt. Does not write.
	/// </summary>
	public static void BulkAdd(string entries)
	{
		if (string.IsNullOrEmpty(entries)) return;
		foreach (string line in entries.Split('\n'))
		{
			int eq = line.IndexOf('=');
			if (eq <= 0) continue;
			string key = line.Substring(0, eq).Trim();
			if (key.Length > 0) PlayerPrefs.SetString(key, line.Substring(eq + 1).TrimEnd('\r'));
		}
	}
}
