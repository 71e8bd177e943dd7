using System;
using UnityEngine;

/// <summary>
/// The stars under a level button: shows the best star count saved for the level, whose scene
/// number follows "butLevel" in the parent's name (as levelButTextura reads it).
/// </summary>
[System.Serializable]
public class steluteBut : MonoBehaviour
{
	public Texture[] icons; // one per star count, 0 to 3

	public virtual void Start()
	{
		Refresh();
	}

	public virtual void Refresh()
	{
		int stele = fs.GetInt("stele_nivel" + int.Parse(gameObject.transform.parent.name.Substring(8)), 0);
		if (stele >= icons.Length)
			stele = icons.Length - 1;
		renderer.material.SetTexture("_MainTex", icons[stele]);
	}
}
