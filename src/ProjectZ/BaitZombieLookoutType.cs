/*
 * Two lookout kinds for bait zombies; Outer is the default value.
 */
namespace Cynora.ProjectZ
{
    public enum BaitZombieLookoutType
    {
        Outer,
        Inner
    }
}
