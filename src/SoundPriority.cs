using System;
using UnityEngine;

/// <summary>
/// Larger numbers rank higher. By its own note, eReduceVolume is not a rank, yet SoundEvent passes
/// it to UtilSound.playSound.
/// </summary>
public enum SoundPriority
{
	eVeryLowPriority			= 100, // Background  Music (Always Play)
	eLowPriority				= 150, // Sounds when nothing is playing / // Sound when game is paused
	eSomewhatLowPriority		= 200, // Universal character idle animation bits (and general body language)
	eAveragePriority			= 300, // Universal indicator sounds
	eSomewhatHighPriority		= 350, // Random voice that automatically plays sometimes (ie. character chatter voice)
	eHighPriority				= 400, // Universal collision sounds
	eVeryHighPriority			= 450, // In-game indicator sounds that actively attempt to get you to focus on everything that is going on and where.
	eReduceVolume				= 1000, // Volume data, nothing relate about priority.
	// The ranks of the game's voices, on UtilSound.PlayVoice's 0-9 scale.
	LOW							= 1,
	NORMAL						= 5,
	PRIORITY_VOICE				= 7,
	eBlockOtherAudio			= 6
}
