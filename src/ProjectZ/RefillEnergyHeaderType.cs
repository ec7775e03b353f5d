/*
 * Two header variants for refilling energy; NotEnoughStamina is the default.
 */
namespace Cynora.ProjectZ
{
    public enum RefillEnergyHeaderType
    {
        NotEnoughStamina,
        GetMoreStamina
    }
}
