/*
 * Gives derived components lazily cached Transform and Animator lookups, so GetComponent runs on
 * first access and again only while the cache is null.
 */
using UnityEngine;

namespace Cynora.Behaviours {
	public abstract class EnhancedMonoBehaviour : MonoBehaviour {
		/// <summary>
		/// Hides the inherited transform property with one backed by cachedTransform.
		/// </summary>
		public new Transform transform {
			get {
				if(cachedTransform == null) {
					cachedTransform = GetComponent<Transform>();
				}
				
				return cachedTransform;
			}
		}

		protected Animator animator {
			get {
				if(cachedAnimator == null) {
					cachedAnimator = GetComponent<Animator>();
				}
				
				return cachedAnimator;
			}
		}

		private Transform cachedTransform;
		private Animator cachedAnimator;
	}
}
