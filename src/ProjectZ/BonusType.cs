/*
 * Bonus wheel outcomes: currency, three powerups and energy. None is last, so the zero value is
 * Cash.
 */
namespace Cynora.ProjectZ
{
    /// <summary>
    /// Describes the types of bonus possible for selection in bonus wheel
    /// </summary>
    public enum BonusType
    {
        Cash,
        Gold,

        PowerupRadar,
        PowerupSlowTime,
        PowerupFatal,

        Energy,

        None // default
    }
}
