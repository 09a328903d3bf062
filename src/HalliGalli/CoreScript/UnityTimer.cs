/*
 * A frame-driven repeating timer. Update measures elapsed time as Time.time since the current
 * start plus any time carried over from a pause. Each time that reaches delay it raises timer and
 * restarts the interval. After repeatCount ticks, where 0 means no limit, it raises timerComplete
 * and stops. PauseTimer stores the elapsed time and ResumeTimer starts a new segment on top of it.
 * OnGUI draws the state as labels while debug is set.
 */
using UnityEngine;

namespace HalliGalli.CoreScript
{
    public class UnityTimer : MonoBehaviour
    {
        // Properties    
        public delegate void TimerHandler(object sender, System.EventArgs data);

        public delegate void TimerCompleteHandler(object sender, System.EventArgs data);

        public event TimerHandler timer;

        public event TimerCompleteHandler timerComplete;

        /// <summary>
        /// Time.time at which the current interval, or the resumed segment of it, began.
        /// </summary>
        private float startTime;

        private float passedTime;

        /// <summary>
        /// Elapsed seconds carried over from before a pause. Example: delay 1, paused at 0.4, then
        /// resumed; the timer fires 0.6 seconds after the resume.
        /// </summary>
        private float pauseTime;

        private float delay = 1;

        /// <summary>
        /// 0 means the timer repeats without end.
        /// </summary>
        private int repeatCount = 0;

        private bool running = false;

        private int currentCount = 0;

        private bool paused = false;

        private bool debug = false;

        private float debugX = 0;

        private float debugY = 0;

        private float debugWidth = 200;

        private float debugHeight = 90;

        private Color debugColor = Color.red;

        private string timerName;

        // Public properties    
        public float Delay
        {
            set { delay = value; }
            get { return delay; }
        }

        public int RepeatCount
        {
            // Negative values are clamped to 0, which turns the repeat limit off.
            set { repeatCount = value < 0 ? 0 : value; }
            get { return repeatCount; }
        }

        public bool Debug
        {
            set { debug = value; }
            get { return debug; }
        }

        public float DebugX
        {
            set { debugX = value; }
            get { return debugX; }
        }

        public float DebugY
        {
            set { debugY = value; }
            get { return debugY; }
        }

        public Color DebugColor
        {
            set { debugColor = value; }
            get { return debugColor; }
        }

        public string TimerName
        {
            set { timerName = value; }
            get { return timerName; }
        }

        public float DebugWidth
        {
            get { return debugWidth; }
        }

        public float DebugHeight
        {
            get { return debugHeight; }
        }

        public bool Running
        {
            get { return running; }
        }

        public bool Paused
        {
            get { return paused; }
        }

        public int CurrentCount
        {
            get { return currentCount; }
        }

        // Built-in methods
        private void Update()
        {
            if (running)
            {
                passedTime = Time.time - startTime + pauseTime;

                // Fires at most once per frame, and the interval restarts at the current time, so
                // overshoot is dropped. Example: delay 1 and a frame at 1.3 seconds; the timer
                // fires, and the next interval starts at 1.3, not 1.0.
                if (passedTime >= delay)
                {
                    currentCount++;

                    OnTimer(this, new System.EventArgs());

                    // Clears the carried pause time so it counts only toward the interval in which
                    // the pause happened.
                    pauseTime = 0;

                    SetStartTime();

                    // currentCount is not reset here. Call ResetTimer before starting again, or
                    // the next tick completes at once because the count is already at or above
                    // repeatCount.
                    if (repeatCount != 0 && currentCount >= repeatCount)
                    {
                        OnTimerComplete(this, new System.EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// The labels are stacked in 13-pixel rows starting at (debugX, debugY).
        /// </summary>
        private void OnGUI()
        {
            if (debug)
            {
                GUI.color = debugColor;
                GUI.Label(new Rect(debugX, debugY, debugWidth, 25), "timer name: " + TimerName);
                GUI.Label(new Rect(debugX, debugY + 13, debugWidth, 25), "delay: " + delay.ToString());
                GUI.Label(new Rect(debugX, debugY + 26, debugWidth, 25), "passed time: " + passedTime.ToString());
                GUI.Label(new Rect(debugX, debugY + 39, debugWidth, 25), "repeatcount: " + repeatCount.ToString());
                GUI.Label(new Rect(debugX, debugY + 52, debugWidth, 25), "current count: " + currentCount.ToString());
                GUI.Label(new Rect(debugX, debugY + 65, debugWidth, 25), "running: " + running.ToString());
                GUI.Label(new Rect(debugX, debugY + 78, debugWidth, 25), "paused: " + paused.ToString());
                GUI.Label(new Rect(debugX, debugY + 91, debugWidth, 25), "paused time: " + pauseTime.ToString());
            }
        }

        // Public methods
        public bool StartTimer()
        {
            // A false result does not mean nothing happened. When the timer is paused, this call
            // resumes it and still returns false.
            if (running)
            {
                return false;
            }

            if (paused)
            {
                ResumeTimer();

                return false;
            }

            SetStartTime();

            running = true;

            return true;
        }

        public void PauseTimer()
        {
            paused = true;
            running = false;

            // passedTime was last set in Update, so time since the previous frame is not carried
            // over.
            pauseTime = passedTime;
        }

        public void ResumeTimer()
        {
            paused = false;
            running = true;

            SetStartTime();
        }

        /// <summary>
        /// Keeps currentCount, so a later start continues the count. ResetTimer also clears it.
        /// </summary>
        public void StopTimer()
        {
            running = false;

            if (paused)
            {
                paused = false;
            }

            pauseTime = 0;
        }

        public void ResetTimer()
        {
            StopTimer();

            currentCount = 0;
        }

        /*
        * Sets the startTime to the current time.
        */
        private void SetStartTime()
        {
            startTime = Time.time;
        }

        // Event handlers
        protected void OnTimer(object sender, System.EventArgs data)
        {
            if (timer != null)
            {
                timer(this, data);
            }
        }

        protected void OnTimerComplete(object sender, System.EventArgs data)
        {
            // Stops before notifying, so a timerComplete handler sees the timer stopped and can
            // start it again.
            StopTimer();

            if (timerComplete != null)
            {
                timerComplete(this, data);
            }
        }
    }
}
