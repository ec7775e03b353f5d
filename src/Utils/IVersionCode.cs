namespace Cynora.Utils
{
    /// <summary>
    /// Implements version code conforming to 3 dictum patter
    /// </summary>
    public interface IVersionCode
    {
        /// <summary>
        /// Gets the Major (changes when player needs to upgrade for something big feature)
        /// </summary>
        int Major { get; }

        /// <summary>
        /// Gets the Minor (changes when player needs to upgrade for a feature or any other release)
        /// </summary>
        int Minor { get; }

        /// <summary>
        /// Gets the Build (changes for Hotfix)
        /// </summary>
        int Build { get; }
    }
}
