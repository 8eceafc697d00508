using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Remembers the group of the newest award until the tree house announces it once.
/// </summary>
public static class TreeHouseVoices {

	const string NEW_AWARD = "TreeHouseNewAward";

	static readonly Dictionary<ElementsGroup, string> awardVoices = new Dictionary<ElementsGroup, string>() {
		{ElementsGroup.instruments, "73"},
		{ElementsGroup.toys, "74"},
		{ElementsGroup.fruits, "75"},
		{ElementsGroup.animals, "76"}
	};

	public static void SetNewAward(ElementsGroup group) {
		PlayerPrefs.SetInt(NEW_AWARD, (int)group);
	}

	public static void playAwardVoice() {
		if (!PlayerPrefs.HasKey(NEW_AWARD)) return;
		ElementsGroup group = (ElementsGroup)PlayerPrefs.GetInt(NEW_AWARD);
		PlayerPrefs.DeleteKey(NEW_AWARD);
		UtilSound.PlayVoice(awardVoices[group], 1);
	}
}
