/*
 * Zombie animation states. The Sit variants mirror recoil, attack and death while seated, and None
 * is the default.
 */
namespace Cynora.ProjectZ
{
    public enum ZombieAnimationState
    {
        None,
        Attack,
        Dead,
        HitRecoil,
        LocomotionIdle,
        LocomotionMove,
        LocomotionWalkWithoutSpeed,
        Sit,
        SitHitRecoil,
        SitAttack,
        SitDead
    }
}
