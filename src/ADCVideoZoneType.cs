/*
 * Kinds of video zone: None is zero, and the other two follow as 1 and 2.
 */
using UnityEngine;

public enum ADCVideoZoneType
{
	None = 0,
	Interstitial,
	V4VC,
}
