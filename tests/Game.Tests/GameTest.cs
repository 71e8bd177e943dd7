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

	// The main menu, once its screen has slid in and its wheels have stopped.
	protected static MainMenu Menu()
	{
		Host.LoadLevel(1);
		Host.Frames(150);
		return GameObject.Find("MainMenuController").GetComponent<MainMenu>();
	}

	// The level select with level 3 unlocked, on the first page (levels 2-5).
	protected static newLevelsScreen Levels()
	{
		fs.SetInt("descuiat3", 1);
		Menu();
		Assert.True(Program.Tap("butPlay"));
		Host.Frames(200);
		return GameObject.Find("levelsScreen").GetComponent<newLevelsScreen>();
	}

	// Loads level scene n and starts it as a player does: one touch once the camera has come in. The Player ball.
	protected static GameObject Play(int n = 3)
	{
		Host.LoadLevel(n);
		Host.Frames(10);
		Host.SetTouches(new Touch { phase = TouchPhase.Began, position = new Vector2(400, 240) });
		Host.Frame();
		Host.SetTouches();
		return GameObject.FindWithTag("Player");
	}

	// A bomb (bilaBomba), as a level holds one.
	protected static GameObject Bomb(Vector3 pos)
	{
		GameObject b = new GameObject("bilaBomba");
		b.transform.position = pos;
		Scenes.Add<Rigidbody>(b);
		Scenes.Add<Collider>(b);
		Scenes.Add<Renderer>(b);
		Scenes.Add<AudioSource>(b);
		GameObject light = new GameObject("lumina");
		light.transform.parent = b.transform;
		Scenes.Add<Renderer>(light);
		GameObject boom = new GameObject("explozie");
		boom.SetActive(false);
		Scenes.Add<bilaBomba>(b).intentionalExplosion = boom;
		return b;
	}

	// Presses the on-screen button with this text (or picture, or style), the nth of several, as a player does.
	protected static void Click(string text, int nth = 1) { Assert.True(Program.Click(text, nth), text); }

	// Runs frames until cond holds (at most max), true if it did.
	protected static bool Until(Func<bool> cond, int max)
	{
		for (int i = 0; i < max && !cond(); i++) Host.Frame();
		return cond();
	}

	// The native layer's lines that hold this text.
	protected static bool Said(string text) { return myUtilMgr.lines.Any(l => l.Contains(text)); }

	// Whether the last OnGUI pass drew something (label, button, box, window) with this text.
	protected static bool Drawn(string text) { return Host.Drawn.Any(d => d.text.Contains(text)); }
}
