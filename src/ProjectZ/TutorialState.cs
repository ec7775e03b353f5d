/*
 * Tutorial stages with Done last; unset values read as ControlsIntro.
 */
namespace Cynora.ProjectZ
{
    public enum TutorialState
    {
        ControlsIntro,
        BuyWeapon,
        RecommendeGearIntro,
        UprgradeIntro,
        Done
    }
}
