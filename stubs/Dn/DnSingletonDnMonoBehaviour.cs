// Stand-in for the maker's framework (Dn): not the original, a working replacement.
// DnSingletonDnMonoBehaviour<T>: the one T of the scene, found, or created on a new object kept
// across scene loads.
using UnityEngine;

public class DnSingletonDnMonoBehaviour<T> : DnMonoBehaviour where T : DnMonoBehaviour
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (HasInstance) return instance;
			var go = new GameObject(typeof(T).Name);
			DontDestroyOnLoad(go);
			return instance = go.AddComponent<T>();
		}
	}

	public static bool HasInstance
	{
		get
		{
			if (instance == null) instance = FindObjectOfType<T>();
			return instance != null;
		}
	}
}
