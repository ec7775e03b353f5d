/*
 * Forwards zombie contact with a survivor's child trigger to that zombie. A living zombie is told
 * it reached the survivor, and the flag passed is true only while the survivor is in the Limp
 * state.
 */
using UnityEngine;

namespace Cynora.ProjectZ
{
    public class AttackSurvivor : MonoBehaviour 
    {
	    void OnTriggerEnter(Collider otherCollider) 
        {
            var survivor = transform.GetComponentUpInHierarchy<SurvivorController>();
            var lastPatientZero = survivor.state == SurvivorState.Limp;

            if (otherCollider.transform.CompareTagUpInHierarchy(Tags.Zombie))
            {
                var zombieController = otherCollider.transform.GetComponentUpInHierarchy<ZombieLegacyController>();
                if (zombieController.Alive) {
                    zombieController.ReachedTarget(transform.GetComponentUpInHierarchy<SurvivorController>().gameObject, lastPatientZero);
                }
            }
	    }
    }
}
