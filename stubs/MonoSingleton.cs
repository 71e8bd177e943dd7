// Replacement for the MonoSingleton community script the game used (not in this repository): the one
// T of the scene, or a new GameObject holding one, initialised once through Init().
using UnityEngine;

public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	static T m_instance;

	public static T instance
	{
		get
		{
			if (!m_instance)
			{
				foreach (GameObject g in Host.Objects) { m_instance = g.GetComponent<T>(); if (m_instance) break; }
				if (!m_instance) m_instance = (T)new GameObject(typeof(T).Name).AddComponent(typeof(T));
				m_instance.Init();
			}
			return m_instance;
		}
	}

	public virtual void Init() { }
}
