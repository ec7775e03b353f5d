/*
 * Places a video ad can start from; unset fields read as None.
 */
namespace Cynora.ProjectZ {
    /// <summary>
    /// Location where user starts the video
    /// </summary>
    public enum AdLocation {
        None,
        Store,
        Energy,
        QuestOver,
        MainMenuCrossPromotion,
        BonusVideo
    }
}
