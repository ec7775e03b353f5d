/*
 * The health bar of a HUD health prefab: Add shows a health out of a maximum for a while, and
 * keeps what it shows.
 */
using UnityEngine;

namespace Cynora.ProjectZ {
	public class HUDHealth : MonoBehaviour {
		public float MaxHealth { get; private set; }

		public float CurrentHealth { get; private set; }

		public float StayDuration { get; private set; }

		public void Add(float maxHealth, float currentHealth, float stayDuration) {
			MaxHealth = maxHealth;
			CurrentHealth = currentHealth;
			StayDuration = stayDuration;
		}
	}
}
