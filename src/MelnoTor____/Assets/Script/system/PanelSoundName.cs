/*
 * Names the panel sound cues, each with a fixed integer value.
 */
using UnityEngine;

public enum PanelSoundName {
	Out = 0,
	In = 1,
	Success = 2,
	Fail = 3,
	TargetIn = 4,
	TargetOut = 5,
}
