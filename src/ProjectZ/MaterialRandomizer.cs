/*
 * Gives a character one of its materials, picked at random when it starts; subclasses may pick
 * otherwise.
 */
using UnityEngine;

namespace Cynora.ProjectZ {
	public class MaterialRandomizer : MonoBehaviour {
		public Material[] materials;

		public Material SelectedMaterial { get; private set; }

		void Start() {
			SelectedMaterial = SelectMaterial();
		}

		protected virtual Material SelectMaterial() {
			return materials[Random.Range(0, materials.Length)];
		}
	}
}
