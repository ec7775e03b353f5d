/*
 * Hit data for a zombie: direction, damage, point, and the struck part and its Rigidbody.
 */
using UnityEngine;

namespace Cynora.ProjectZ
{
    public struct ZombieHitInfo
    {
        public Vector3 direction;
        public float damage;
        public Vector3 point;
        
        public Rigidbody damagedPartRigidbody;

        public ZombiePart damagedPart;
    }
}
