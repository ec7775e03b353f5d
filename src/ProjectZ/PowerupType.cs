/*
 * The three powerup kinds; BulletTime is the default value.
 */
namespace Cynora.ProjectZ
{
    public enum PowerupType
    {
        BulletTime,
        FatalArrow,
        Radar
    }
}
