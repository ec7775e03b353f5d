using Cynora.Behaviours;
using Cynora.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Cynora.ProjectZ
{
    public struct TickerTime
    {
        public TickerTime(float deltaTime, float totalTime)
            : this()
        {
            this.DeltaTime = deltaTime;
            this.TotalTime = totalTime;
        }

        public float DeltaTime
        {
            get;
            private set;
        }

        public float TotalTime
        {
            get;
            private set;
        }
    }

    public sealed class Ticker : UnityPersistentSingleton<Ticker>, IPauseable
    {
        private bool paused;
        private List<TickableState> tickables = new List<TickableState>();

        private class TickableState
        {
            public ITickable tickable;
            public Stopwatch stopWatch;
            public float previousTotalTime;

            public TickableState(ITickable tickable, Stopwatch stopWatch)
            {
                this.tickable = tickable;
                this.stopWatch = stopWatch;
                this.previousTotalTime = 0;
            }

        }

        protected override void Awake()
        {
            base.Awake();
            Messenger.AddListener("GamePaused", OnGamePaused);
            Messenger.AddListener("GameResumed", OnGameResumed);
        }

        public bool Paused
        {
            get { return paused; }
            private set
            {
                paused = value;
            }
        }

        public void Pause()
        {
            if (Paused)
                return;
#if DEBUG_BUILD
            Debug.Log("Ticker paused");
#endif
            foreach (TickableState tickableState in tickables)
                tickableState.stopWatch.Pause();
            Paused = true;
        }

        public void Resume()
        {
            if (!Paused)
                return;
#if DEBUG_BUILD
            Debug.Log("Ticker resumed");
#endif
            foreach (TickableState tickableState in tickables)
                tickableState.stopWatch.Resume();
            Paused = false;
        }
        public void Register(ITickable tickable)
        {
            Stopwatch sw = new Stopwatch();
            TickableState tickableState = new TickableState(tickable, sw);
            sw.Start();
            tickables.Add(tickableState);
        }

        ///
        /// Removes the ITickable from the list of tickables.
        ///
        /// the ITickable to unregister
        public void Unregister(ITickable tickable)
        {
            TickableState tickableState = tickables.Find(e => e.tickable == tickable);
            if (tickableState != null)
                tickables.Remove(tickableState);
        }

        void Update()
        {
            if (Paused)
                return;
            foreach (TickableState tickableState in tickables.ToArray())
            {
                if (tickableState.stopWatch.Paused)
                    continue;
                try
                {
                    TickerTime tickerTime = ProcessTick(tickableState);
                    tickableState.tickable.Update(tickerTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        private TickerTime ProcessTick(TickableState tickableState)
        {
            //calculate time
            float totalTime = tickableState.stopWatch.ElapsedTime;
            float deltaTime = totalTime - tickableState.previousTotalTime;
            TickerTime tickerTime = new TickerTime(deltaTime, totalTime);
            tickableState.previousTotalTime = totalTime;
            return tickerTime;
        }

        private void OnGamePaused()
        {
            Pause();
        }

        private void OnGameResumed()
        {
            Resume();
        }

        void OnDisable()
        {
            tickables.Clear();
            Messenger.RemoveListener("GamePaused", OnGamePaused);
            Messenger.RemoveListener("GameResumed", OnGameResumed);

        }

        void OnApplicationQuit()
        {
            DestroyImmediate(this.gameObject);
        }

    }
}
