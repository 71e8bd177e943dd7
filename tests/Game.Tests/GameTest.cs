// What every test starts from: a fresh program (no objects, engine state reset), an empty save file,
// no native-layer lines, and the example's scenes registered. Tests run one at a time: the engine is static.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	readonly string save = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".txt");

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("GAME_SAVE", save);
		PreviewLabs.PlayerPrefs.Load();
		Host.Reset();
		Host.errors.Clear();
		myUtilMgr.lines.Clear();
		myUtilMgr.lastConfirm = null;
		Scenes.Register();
	}

	public void Dispose()
	{
		if (File.Exists(save)) File.Delete(save);
	}

	// The native layer's lines that hold this text.
	protected static bool Said(string text) { return myUtilMgr.lines.Any(l => l.Contains(text)); }

	// Whether the last OnGUI pass drew something (label, button, box, window) with this text.
	protected static bool Drawn(string text) { return Host.Drawn.Any(d => d.text.Contains(text)); }
}
