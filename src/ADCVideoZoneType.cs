/*
 * Lists the video zone kinds, with None as the zero default.
 */
using UnityEngine;
using UnityEngine.Events;

public enum ADCVideoZoneType
{
	None,
	Interstitial,
	V4VC,
}
