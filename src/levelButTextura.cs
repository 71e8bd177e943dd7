/*
 * Picks an icon texture for a level button from the number in its parent's name.
 */
using System;
using UnityEngine;

[System.Serializable]
public class levelButTextura : MonoBehaviour
{
	public Texture[] icons;
	
	private Material mat;
	
	public virtual void Start()
	{
		// Parses the parent name from character 8 onward as an int and subtracts 2. A suffix of 5
		// selects icons[3], and larger values clamp to the last icon.
		int sz = int.Parse(gameObject.transform.parent.name.Substring(8)) - 2;
		if (sz >= icons.Length)
			sz = icons.Length - 1;
		renderer.material.SetTextureScale("_MainTex", new Vector2(1, 1));
		renderer.material.SetTexture("_MainTex", icons[sz]);
	}

	
	public virtual void Main()
	{
	}
}
