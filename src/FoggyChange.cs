using System;

public static class FoggyChange {

	/// <summary>
	/// Morning from 6:00 to 11:59, afternoon from 12:00 to 19:59, night otherwise.
	/// </summary>
	public static EStateOfDay GetStateOfDay() {
		int hour = DateTime.Now.Hour;
		if (hour >= 6 && hour < 12) return EStateOfDay.Morning;
		if (hour >= 12 && hour < 20) return EStateOfDay.Afternoon;
		return EStateOfDay.Night;
	}
}
