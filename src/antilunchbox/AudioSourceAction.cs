/*
 * Action for an audio source: none, play, looped play, capped play or stop.
 */
using UnityEngine;

namespace antilunchbox
{
	public enum AudioSourceAction
	{
		None,
		Play,
		PlayLoop,
		PlayCapped,
		Stop
	}
}
