// Stands in for the third-party PreviewLabs.PlayerPrefs save plug-in: a plain replacement, a key/value store kept in one text file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace PreviewLabs
{
	/// <summary>
	/// Values are kept as text, so a value set through SetInt reads back through GetFloat and GetString too,
	/// and one that does not parse gives the default. The file is GAME_SAVE (default save.txt in the
	/// working folder): one entry a line, "key&lt;TAB&gt;value", with backslash, tab, CR and LF in keys and
	/// values written as \\ \t \r \n. Nothing is written until Flush.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> store;
		static string path;

		static Dictionary<string, string> Store { get { if (store == null) Load(); return store; } }

		/// <summary>Forgets what is in memory and reads the file again; a missing file gives an empty store.</summary>
		public static void Load()
		{
			string p = Environment.GetEnvironmentVariable("GAME_SAVE");
			path = Path.GetFullPath(string.IsNullOrEmpty(p) ? "save.txt" : p);
			store = new Dictionary<string, string>();
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				int tab = line.IndexOf('\t');
				if (tab < 0) continue;
				store[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
			}
		}

		/// <summary>Writes the whole store to the file. Every slot shares the one file.</summary>
		public static void Flush(int slot, bool force)
		{
			var sb = new StringBuilder();
			foreach (var kv in Store) sb.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
			string dir = Path.GetDirectoryName(path);
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			File.WriteAllText(path, sb.ToString(), new UTF8Encoding(false));
		}

		public static bool HasKey(string key) { return Store.ContainsKey(key); }
		public static void DeleteAll() { Store.Clear(); }

		public static string GetString(string key, string def) { string v; return Store.TryGetValue(key, out v) ? v : def; }
		public static int GetInt(string key, int def)
		{
			int r; string v = GetString(key, null);
			return v != null && int.TryParse(v.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out r) ? r : def;
		}
		public static float GetFloat(string key, float def)
		{
			float r; string v = GetString(key, null);
			return v != null && float.TryParse(v.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out r) ? r : def;
		}

		public static void SetString(string key, string value) { Store[key] = value ?? string.Empty; }
		public static void SetInt(string key, int value) { Store[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Store[key] = value.ToString("R", CultureInfo.InvariantCulture); }

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n"); }
		static string Unescape(string s)
		{
			var sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'r' ? '\r' : n == 'n' ? '\n' : n);
				}
				else sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
