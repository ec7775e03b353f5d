/*
 * Survivor poses; Stuck is the default value.
 */
namespace Cynora.ProjectZ
{
	public enum SurvivorState
	{
		Stuck,
		StandUp,
		Limp
	}
}
