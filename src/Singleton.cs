using UnityEngine;

/// <summary>
/// Base of the managers and data holders that exist once: Instance returns the live object of
/// type T, or creates one on a new GameObject that is kept across scene loads.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			// A destroyed object compares equal to null, so it is looked up or created again.
			if (instance == null)
			{
				instance = (T)FindObjectOfType(typeof(T));
				if (instance == null)
				{
					GameObject gameObjectSingleton = new GameObject(typeof(T).Name);
					instance = gameObjectSingleton.AddComponent<T>();
					DontDestroyOnLoad(gameObjectSingleton);
				}
			}
			return instance;
		}
	}
}
