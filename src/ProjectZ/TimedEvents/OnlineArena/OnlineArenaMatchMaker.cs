/*
 * Carries two match-search result events: RaiseMatchFound passes a session table to MatchFound
 * listeners and RaiseNoMatchFound passes a failure reason to NoMatchFound listeners. Each does
 * nothing when no listener is attached.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Cynora.ProjectZ.TimedEvents.OnlineArena
{
    public class OnlineArenaMatchMaker
    {
		public OnlineArenaMatchMaker ()
		{
		}
		
		public event Action<Hashtable> MatchFound;
        
		public event Action<SearchFailureReason> NoMatchFound;

		public void SearchOpponent(int cityNum, int tierNum)
		{
		}

        public void RaiseMatchFound(Hashtable session)
        {
            if (MatchFound != null)
                MatchFound(session);
        }

        public void RaiseNoMatchFound(SearchFailureReason reason)
        {
            if (NoMatchFound != null)
                NoMatchFound(reason);
        }
        
    }
}
