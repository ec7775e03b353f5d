/*
 * Abstracts login to a social network, either Facebook or GPlus as NetworkType reports. Every
 * action is asynchronous. Initialize signals completion through a plain callback, while LogIn,
 * FetchUserProfile and LogOut each hand an ISocialResult to their callbacks. LogIn takes its
 * permissions as a single string.
 */
using System;

namespace Cynora.Social {

    /// <summary>
    /// Networks an implementation can represent; Facebook is the zero value.
    /// </summary>
    public enum SocialNetworkType {
        Facebook,
        GPlus
    }

    public interface ISocialNetwork {
        /// <summary>
        /// Gets a value indicating whether this <see cref="Cynora.Social.ISocialNetwork"/> is initialized.
        /// </summary>
        /// <value><c>true</c> if initialized; otherwise, <c>false</c>.</value>
        bool Initialized { get; }
        
		/// <summary>
		/// Gets the type of the network.
		/// </summary>
		/// <value>The type of the network.</value>
		SocialNetworkType NetworkType { get; }
        
        /// <summary>
        /// Login state, tracked apart from Initialized, so an initialized network may still be
        /// logged out.
        /// </summary>
        bool LoggedIn { get; }
        
        /// <summary>
        /// Identifier of the logged-in user, also available on UserProfile.
        /// </summary>
        string UserId { get; }

        IUserProfile UserProfile { get; }

        ////////////////////////////////// Function //////////////////////////////////
        
        /// <summary>
        /// Initializes the Social Network available on the device
        /// </summary>
        /// <param name="callback">On initialization complete</param>
        void Initialize(Action callback);

        /// <summary>
        /// Logs the user to social network.
        /// </summary>
        /// <param name="permissions">Permissions.</param>
        /// <param name="callback">is called once the login procedure is complete</param>
        void LogIn(string permissions, Action<ISocialResult> callback);

        /// <summary>
        /// Fetchs the user profile.
        /// </summary>
        /// <param name="callback">Callback.</param>
        void FetchUserProfile(Action<ISocialResult> callback);

        /// <summary>
        /// Logouts this instance.
        /// </summary>
        void LogOut(Action<ISocialResult> callback);
    }
}
