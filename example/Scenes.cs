// The scenes of the game, built in code as the scene files would hold them (engine scenes are not
// written; art, sounds and fonts are blank placeholders).
using System;
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		Host.scenes[0] = Splash;
	}

	// Adds a component of type T to g (the engine's AddComponent, typed).
	public static T Add<T>(GameObject g) where T : Component { return (T)g.AddComponent(typeof(T)); }

	// 0: the splash screen.
	static void Splash()
	{
		Add<Splash>(new GameObject("Splash"));
	}
}
