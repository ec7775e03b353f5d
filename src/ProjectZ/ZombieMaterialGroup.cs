/*
 * Zombie material groups; Plumber is the default value.
 */
namespace Cynora.ProjectZ
{
    public enum ZombieMaterialGroup
    {
        Plumber,
        FatMale,
        FatFemale,
        Cop
    }
}
