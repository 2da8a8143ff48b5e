/*
 * Light kinds stored as bits. Interval is 3, which equals Reference | Revolution (1 | 2).
 */
namespace INPUT.ViewModels.VfrLightboard;

public enum LightKind
{
	Reference = 1 << 0,
	Revolution = 1 << 1,
	Interval = 3
}
