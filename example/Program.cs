// The start: does the engine's part for the game's scripts. It loads scene 0, reads typed commands,
// runs the frames, delivers the player's input and prints what the game drew. The native layer's
// lines (toasts, dialogs, ...) are printed by myUtilMgr as they come.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
	const string help = "commands: frames N | tap NAME | drag DX DY | click TEXT [N] | tilt X Y | key escape | confirm | quit";

	public static void Main()
	{
		Host.Reset();
		Scenes.Register();
		Host.LoadLevel(0);
		Console.WriteLine(help);
		Show();
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null)
		{
			string[] w = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			string arg = w.Length > 1 ? w[1].Trim() : "";
			if (w.Length == 0) continue;
			if (w[0] == "quit") break;
			else if (w[0] == "frames" && int.TryParse(arg, out int n)) Host.Frames(n);
			else if (w[0] == "tap") { if (!Tap(arg)) Console.WriteLine("nothing named " + arg); }
			else if (w[0] == "drag" && arg.Split(' ').Length == 2) Drag(Num(arg.Split(' ')[0]), Num(arg.Split(' ')[1]));
			else if (w[0] == "click")
			{
				int sp = arg.LastIndexOf(' '), nth = 1;
				if (sp > 0 && int.TryParse(arg.Substring(sp + 1), out int k)) { nth = k; arg = arg.Substring(0, sp); }
				if (!Click(arg, nth)) Console.WriteLine("no button " + arg);
			}
			else if (w[0] == "tilt" && arg.Split(' ').Length == 2) Tilt(Num(arg.Split(' ')[0]), Num(arg.Split(' ')[1]));
			else if (w[0] == "key" && arg == "escape") { Host.PressKey(KeyCode.Escape); Host.Frame(); }
			else if (w[0] == "confirm") { if (!Confirm()) Console.WriteLine("no dialog to confirm"); }
			else { Console.WriteLine(help); continue; }
			Show();
		}
	}

	static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// Touches the 3D object at its screen point: a touch begins there one frame and ends the next.
	public static bool Tap(string name)
	{
		GameObject g = GameObject.Find(name);
		if (!g || !Camera.main) return false;
		Vector3 p = Camera.main.WorldToScreenPoint(g.transform.position);
		Finger(TouchPhase.Began, new Vector2(p.x, p.y), Vector2.zero);
		Finger(TouchPhase.Ended, new Vector2(p.x, p.y), Vector2.zero);
		Host.SetTouches();
		return true;
	}

	// A finger drawn across the screen: it touches the centre, moves by dx, dy pixels over half a second and lifts.
	public static void Drag(float dx, float dy)
	{
		Vector2 at = new Vector2(Screen.width / 2f, Screen.height / 2f), step = new Vector2(dx / 30, dy / 30);
		Finger(TouchPhase.Began, at, Vector2.zero);
		for (int i = 0; i < 30; i++) Finger(TouchPhase.Moved, at += step, step);
		Finger(TouchPhase.Ended, at, Vector2.zero);
		Host.SetTouches();
	}

	// One frame with one finger on the screen.
	static void Finger(TouchPhase phase, Vector2 at, Vector2 moved)
	{
		Host.SetTouches(new Touch { phase = phase, position = at, deltaPosition = moved });
		Host.Frame();
	}

	// Presses the on-screen button that shows this text (or texture, or style), the nth of several
	// (from 1), and runs the frame that reads it.
	public static bool Click(string text, int nth = 1)
	{
		if (!Host.Click(text, nth)) return false;
		Host.Frame();
		return true;
	}

	// The phone's tilt: the pull of gravity as the accelerometer reads it, flat on the table being (0, 0, -1).
	public static void Tilt(float x, float y)
	{
		Host.SetAcceleration(new Vector3(x, y, -1));
		Host.Frame();
	}

	// The confirm button of the last native dialog: its message goes to Mesaje, as the phone sends it.
	public static bool Confirm()
	{
		string msg = myUtilMgr.lastConfirm;
		myUtilMgr.lastConfirm = null;
		if (msg == null) return false;
		Native("Mesaje", msg);
		return true;
	}

	// What the native layer does to answer: msg goes to method on the object holding playerMesaje, then a frame runs.
	public static void Native(string method, string msg)
	{
		foreach (GameObject g in Host.Objects)
			if (g.GetComponent<playerMesaje>()) g.SendMessage(method, msg, SendMessageOptions.DontRequireReceiver);
		Host.Frame();
	}

	static void Show()
	{
		Console.WriteLine("scene " + Application.loadedLevel);
		List<string> seen = new List<string>();
		foreach (GUIDrawn d in Host.Drawn)
		{
			string what = d.name;
			if (what == "" || (d.kind != "button" && d.kind != "label" && d.kind != "box" && d.kind != "window")) continue;
			string s = d.kind + " \"" + what.Replace("\n", " ") + "\"";
			if (!seen.Contains(s)) seen.Add(s);
		}
		if (seen.Count > 0) Console.WriteLine("  " + string.Join(" | ", seen));
		if (Host.quit) Console.WriteLine("the game quit");
	}
}
