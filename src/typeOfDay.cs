/*
 * Two-value enum: sunny is 0 and cloudy is 1, with no logic.
 */
using UnityEngine;

public enum typeOfDay {
	sunny		= 0,
	cloudy		= 1
}
