// Stands in for NGUI's UICamera: the UI camera (the one a UICamera sits on, or set by the host) and the last touched world point.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static Camera currentCamera;
	public static Vector3 lastWorldPosition;

	void Awake()
	{
		currentCamera = GetComponent<Camera>();
	}
}
