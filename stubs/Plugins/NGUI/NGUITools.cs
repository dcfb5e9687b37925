// Stands in for NGUITools: adds a child (an empty one or a copy of a prefab) and destroys at once.
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent)
	{
		return Attach(new GameObject(), parent);
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		return Attach((GameObject)Object.Instantiate(prefab), parent);
	}

	static GameObject Attach(GameObject child, GameObject parent)
	{
		Transform transform = child.transform;
		transform.parent = parent.transform;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		return child;
	}

	/// <summary>The object leaves its parent and stops at once; the engine frees it at the end of the frame.</summary>
	public static void DestroyImmediate(Object obj)
	{
		GameObject gameObject = obj as GameObject;
		if (gameObject != null)
		{
			gameObject.SetActive(false);
			gameObject.transform.parent = null;
		}
		Object.Destroy(obj);
	}
}
