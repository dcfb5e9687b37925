// Stands in for NGUI's UIRect: the four anchors of a UI element.
using UnityEngine;

public class UIRect : MonoBehaviour
{
	/// <summary>One side: the target's edge at `relative` (0 left/bottom, 0.5 centre, 1 right/top) plus `absolute` pixels.</summary>
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;

		public AnchorPoint(float relative)
		{
			this.relative = relative;
		}

		internal float Position(bool horizontal)
		{
			UIWidget widget = target.GetComponent<UIWidget>();
			float size = widget == null ? 0 : horizontal ? widget.width : widget.height;
			return (horizontal ? target.position.x : target.position.y) + (relative - 0.5f) * size + absolute;
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0);
	public AnchorPoint rightAnchor = new AnchorPoint(1);
	public AnchorPoint bottomAnchor = new AnchorPoint(0);
	public AnchorPoint topAnchor = new AnchorPoint(1);

	public virtual void UpdateAnchors() { }

	public void ResetAndUpdateAnchors()
	{
		UpdateAnchors();
	}
}
