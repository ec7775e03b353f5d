/*
 * Counts a mission down on a label as "mm:ss", showing or hiding the parent GameObject as the
 * widget. StartTimer records the start and duration and starts the UpdateTime coroutine.
 * "GamePaused" stops the coroutine and subtracts the time already run, and "GameResumed" restarts
 * it with what is left.
 */
using UnityEngine;
using System.Collections;

namespace Cynora.GUI.nGUI
{
    public class MissionTimer : MonoBehaviour
    {
        public UILabel lbTime;

        private float duration;
        private float startTime;

        protected void OnEnable()
        {
            if (!lbTime)
                lbTime = GetComponent<UILabel>();
        }

        private void Start()
        {
            Messenger.AddListener("GameResumed", OnGameResume);
            Messenger.AddListener("GamePaused", OnGamePause);
        }

        public void StartTimer(float duration)
        {
            if (float.IsNaN(duration) || float.IsInfinity(duration))
            {
                transform.parent.gameObject.SetActive(false); // if invalid duration, disable the widget
                return;
            }

            startTime = Time.time;
            this.duration = duration;
            transform.parent.gameObject.SetActive(true);
            // Stopping by name first means a second StartTimer call restarts the countdown instead
            // of running two at once.
            StopCoroutine("UpdateTime");
            StartCoroutine("UpdateTime", duration);
        }

        private IEnumerator UpdateTime(float duration)
        {
            if (float.IsNaN(duration) || float.IsInfinity(duration))
            {
                lbTime.text = string.Empty;
                yield break;
            }

            float startTime = Time.time;
            float endTime   = startTime + duration;

            while (Time.time < endTime)
            {
                float timeDiff  = endTime - Time.time;
                int minutes     = Mathf.FloorToInt(timeDiff / 60f);
                // Example: 125.4 seconds left gives minutes 2 and seconds 5, shown as "02:05"; the
                // label is refreshed once a second.
                int seconds     = Mathf.FloorToInt(timeDiff - (minutes * 60));
                lbTime.text     = string.Format("{0:D2}:{1:D2}", minutes, seconds);
                yield return new WaitForSeconds(1);
            }
        }

        private void OnGamePause()
        {
            StopAllCoroutines();
            float diff  = Time.time - startTime;
            // Example: a 90-second timer paused 30 seconds after it started keeps 60. Resuming
            // resets startTime, so the next pause only subtracts the time since that resume.
            duration    = duration - diff;
        }

        private void OnGameResume()
        {
            startTime = Time.time;
            StartCoroutine("UpdateTime", duration);
        }
    }
}
