/*
 * Declares a component type whose behaviour comes entirely from its generic singleton base.
 */
using UnityEngine;

namespace Cynora.Behaviours {
	public class CoroutineScheduler : UnityPersistentSingleton<CoroutineScheduler> {
	}
}
