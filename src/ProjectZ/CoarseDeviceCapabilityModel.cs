/*
 * Coarse device tiers from low to high; LowEnd is the default value.
 */
namespace Cynora.ProjectZ
{
	// denotes the coarse level model based on device capability
	public enum CoarseDeviceCapabilityModel
	{
		LowEnd,
		MidEnd,
		HighEnd
	}
}
