/*
 * Payload of "SocialNetworkLogInSucceeded", the log-in message of a network signed in through its
 * own SDK.
 */
using System;

namespace Messages {
	public class SocialNetworkLoginEventArgs : EventArgs {
	}
}
