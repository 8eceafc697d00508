using UnityEngine;

/// <summary>
/// Player progress: the furthest world reached and the wins of each game, kept in PlayerPrefs.
/// </summary>
public static class Conf {

	const string CURRENT_GAME = "CURRENT_GAME";
	const string GAMES_WON = "GAMES_WON_";

	/// <summary>
	/// Read from "MUSIC_DISABLED" by IntroController and changed by SettingsManager.
	/// </summary>
	public static bool MUSIC_ENABLED = true;

	public static int getCurrentGame() {
		return PlayerPrefs.GetInt(CURRENT_GAME);
	}

	/// <summary>
	/// Stored only when it is further than the saved one, unless forced (the settings reset).
	/// </summary>
	public static void setCurrentGame(int game, bool force) {
		if (force || game > getCurrentGame()) {
			PlayerPrefs.SetInt(CURRENT_GAME, game);
		}
	}

	/// <summary>
	/// Counts one more win of the game and returns the total, e.g. 1 after the first win.
	/// </summary>
	public static int completeGameAndGetNumGamesPlayed(int game) {
		int played = PlayerPrefs.GetInt(GAMES_WON + game) + 1;
		PlayerPrefs.SetInt(GAMES_WON + game, played);
		return played;
	}

	internal static void ResetState() {
		MUSIC_ENABLED = true;
	}
}
