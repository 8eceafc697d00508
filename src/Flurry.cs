using System.Collections.Generic;

/// <summary>
/// Analytics entry point: starts the Flurry session on the first event, then hands every event on
/// to FlurryAgent.
/// </summary>
public static class Flurry {

	static bool _sessionStarted;

	static void startSession() {
		if (_sessionStarted) return;
		_sessionStarted = true;
		FlurryAgent.Instance.onStartSession(GeneralProperties.instance.flurryParameters.androidKey);
	}

	public static void logEvent(string eventId) {
		startSession();
		FlurryAgent.Instance.logEvent(eventId);
	}

	public static void logEvent(string eventId, Dictionary<string, string> parameters) {
		startSession();
		FlurryAgent.Instance.logEvent(eventId, parameters);
	}

	internal static void ResetState() {
		_sessionStarted = false;
	}
}
