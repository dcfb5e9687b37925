// Stands in for NGUI's UIWidget: colour, alpha, depth and size as plain state; anchored sides set the size and centre.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum AspectRatioSource
	{
		Free
	}

	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;
	public AspectRatioSource keepAspectRatio;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	public Vector2 localSize
	{
		get { return new Vector2(width, height); }
	}

	/// <summary>Bottom-left, top-left, top-right, bottom-right, around the transform's position.</summary>
	public Vector3[] worldCorners
	{
		get
		{
			// Centred on the transform with no pivot or scale, unlike NGUI, which places the
			// corners by the widget's pivot and transforms them to world space.
			Vector3 centre = transform.position;
			float halfWidth = width / 2f, halfHeight = height / 2f;
			return new[]
			{
				new Vector3(centre.x - halfWidth, centre.y - halfHeight, centre.z),
				new Vector3(centre.x - halfWidth, centre.y + halfHeight, centre.z),
				new Vector3(centre.x + halfWidth, centre.y + halfHeight, centre.z),
				new Vector3(centre.x + halfWidth, centre.y - halfHeight, centre.z)
			};
		}
	}

	public void SetDimensions(int width, int height)
	{
		this.width = width;
		this.height = height;
	}

	public override void UpdateAnchors()
	{
		if (leftAnchor.target != null && rightAnchor.target != null)
		{
			float left = leftAnchor.Position(true), right = rightAnchor.Position(true);
			width = Mathf.RoundToInt(right - left);
			transform.position = new Vector3((left + right) / 2, transform.position.y, transform.position.z);
		}
		if (bottomAnchor.target != null && topAnchor.target != null)
		{
			float bottom = bottomAnchor.Position(false), top = topAnchor.Position(false);
			height = Mathf.RoundToInt(top - bottom);
			transform.position = new Vector3(transform.position.x, (bottom + top) / 2, transform.position.z);
		}
	}
}
