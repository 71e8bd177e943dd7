// The scenes of the game, built in code as the scene files would hold them (engine scenes are not
// written; art, sounds and fonts are blank placeholders named after what they stand for).
using System;
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		Host.scenes[0] = SplashScene;
		Host.scenes[1] = MenuScene;
		for (int i = 2; i <= 14; i++) { int n = i; Host.scenes[i] = () => LevelScene(n); }
	}

	// Adds a component of type T to g (the engine's AddComponent, typed). Its Awake has run; its Start
	// runs in the next frame, so fields set right after this are in place for Start.
	public static T Add<T>(GameObject g) where T : Component { return (T)g.AddComponent(typeof(T)); }

	// A new object named name, under parent (if any), at a local position.
	static GameObject Obj(string name, Transform parent, Vector3 pos)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.parent = parent;
		g.transform.localPosition = pos;
		return g;
	}

	// A prefab: an inactive object, as an asset is; Spawner makes active copies of it.
	static GameObject Prefab(string name)
	{
		GameObject g = new GameObject(name);
		g.SetActive(false);
		return g;
	}

	// Blank placeholders for art and sound.
	static Texture Tex(string name) { return new Texture { name = name }; }
	static Texture[] Texs(string name, int n) { Texture[] t = new Texture[n]; for (int i = 0; i < n; i++) t[i] = Tex(name + i); return t; }
	static AudioClip Clip(string name) { return new AudioClip { name = name }; }
	static Font Fnt(string name) { return new Font { name = name }; }

	// The main camera.
	static GameObject MainCamera(Vector3 pos, Vector3 lookAt)
	{
		GameObject cam = Obj("Main Camera", null, pos);
		cam.tag = "MainCamera";
		Add<Camera>(cam);
		cam.transform.LookAt(lookAt);
		return cam;
	}

	// 0: the splash screen.
	static void SplashScene()
	{
		Add<Splash>(new GameObject("Splash"));
	}

	// ---- 1: the main menu ----------------------------------------------------------------------------
	static void MenuScene()
	{
	}

	// ---- 2-14: the levels (14 is the training level) --------------------------------------------------
	static void LevelScene(int n)
	{
	}
}
