/*
 * Zombie body parts; None is last, so unset values read as Head.
 */
namespace Cynora.ProjectZ
{
    public enum ZombiePart
    {
        Head,
        Leg,
        Hand,
        Torso,
        None
    }
}
