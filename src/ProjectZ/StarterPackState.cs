/*
 * Starter pack states: InActive, which is the default, Active or Expired.
 */
namespace Cynora.ProjectZ
{
    public enum StarterPackState
    {
        InActive,
        Active,
        Expired
    }
}
