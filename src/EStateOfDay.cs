/// <summary>
/// Part of the day by the device clock; see FoggyChange.GetStateOfDay.
/// </summary>
public enum EStateOfDay {
	Morning		= 0,
	Afternoon	= 1,
	Night		= 2
}
