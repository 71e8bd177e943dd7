// Replacement for the Spawner sample script the game used (not in this repository): an active copy
// of the prefab object, its components and children, placed where asked.
using UnityEngine;

public static class Spawner
{
	public static GameObject Spawn(GameObject prefab, Vector3 pos, Quaternion rot)
	{
		return Host.Clone(prefab, pos, rot);
	}

	public static GameObject Spawn(GameObject prefab, Vector3 pos, Quaternion rot, Vector3 scale)
	{
		GameObject g = Spawn(prefab, pos, rot);
		g.transform.localScale = scale;
		return g;
	}
}
