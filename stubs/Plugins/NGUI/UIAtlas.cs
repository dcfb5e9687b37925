// Stands in for NGUI's UIAtlas: the atlas it is replaced by.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public UIAtlas replacement;
}
