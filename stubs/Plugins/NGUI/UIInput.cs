// Stands in for NGUI's UIInput: the typed text, set by the host as a player would type it.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public string value = "";
}
