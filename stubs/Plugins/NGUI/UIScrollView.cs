// Stands in for NGUI's UIScrollView and UIDragScrollView: nothing is dragged or scrolled, so there is no position to reset.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public void ResetPosition() { }
}

public class UIDragScrollView : MonoBehaviour
{
}
