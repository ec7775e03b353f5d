/*
 * Ways to enter a zombie animation: immediately, by crossfade, or by queued crossfade.
 */
namespace Cynora.ProjectZ
{
	public enum ZombieAnimationTransitionMode
	{
		PlayImmediate,
		CrossFade,
		CrossFadeQueued
	}
}
