/*
 * Kinds of reward an ad can grant: gold or one powerup.
 */
namespace Cynora.ProjectZ
{
    public enum AdRewardType
    {
        Gold,
        PowerupRadar,
        PowerupFatal,
        PowerupSlowTime
    }
}
