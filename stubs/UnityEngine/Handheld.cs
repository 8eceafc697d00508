// Stand-in for Unity's Handheld: no movie player; playing a movie prints its name.
namespace UnityEngine {
	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

	public static class Handheld {
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) {
			Engine.Print("[movie] " + path);
			return true;
		}
	}
}
