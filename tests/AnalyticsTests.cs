/*
 * Checks the Flurry agent calls the game writes to the test host: the session starts before any
 * event, and events keep the order they were logged in. Play times fall into ranges that include
 * their lower bound. The platform name follows the boot's platform until another platform event is
 * set and inicialize runs.
 */
using UnityEngine;
using Xunit;

public class AnalyticsTests {

	[Fact]
	public void EventsReachTheAgentAfterTheSessionStart() {
		Host.Start();
		Engine.Build(() => {
			Host.Boot();
			new GameObject("es").AddComponent<ChangeLanguage>();
		});
		GameObject.Find("es").GetComponent<ChangeLanguage>().Change("es");
		Flurry.logEvent("ClickPlay");
		// 20 seconds falls in 0:15-0:30, the range that starts at 15.
		Flurry.logEvent("Game1Time", new System.Collections.Generic.Dictionary<string, string> {{"time", Util.getTimeRange(20)}});
		Assert.Equal(new[] {
			"[android] com.flurry.android.FlurryAgent.onStartSession(com.unity3d.player.UnityPlayer.currentActivity, KEY)",
			"[android] com.flurry.android.FlurryAgent.logEvent(ClickLanguage, {language=es})",
			"[android] com.flurry.android.FlurryAgent.logEvent(ClickPlay)",
			"[android] com.flurry.android.FlurryAgent.logEvent(Game1Time, {time=0:15-0:30})",
		}, Host.Lines("[android] "));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TimeRangesTakeTheirLowerBound() {
		Assert.Equal("0:00-0:15", Util.getTimeRange(14.9f));
		Assert.Equal("0:15-0:30", Util.getTimeRange(15));
		Assert.Equal("0:30-1:00", Util.getTimeRange(30));
		Assert.Equal("1:00-1:30", Util.getTimeRange(60));
		Assert.Equal("1:30-2:00", Util.getTimeRange(90));
		Assert.Equal(">2:00", Util.getTimeRange(120));
	}

	[Fact]
	public void PlatformNameIsTheGeneralOneUnlessAnotherIsChosen() {
		Host.Start();
		GeneralProperties properties = null;
		Engine.Build(() => properties = Host.Boot(EPlatform.amazon));
		Assert.Equal("amazon", properties.flurryParameters.platformName);
		properties.flurryParameters.flurryPlatformEvent = FlurryPlatform.mobango;
		// After inicialize the name comes from the event just set instead of the boot's platform.
		properties.flurryParameters.inicialize();
		Assert.Equal("mobango", properties.flurryParameters.platformName);
	}
}
