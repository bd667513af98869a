using System;

    public class DateTimeManager
    {
        // Used to save the time when the game is played again
        public DateTime timeOfReturn;
        public DateTime timeOfPause;

        public DateTimeManager()
        {
            // Both times start equal, so their difference is zero before any pause.
            timeOfReturn = timeOfPause = DateTime.Now;
        }

        /// <summary>
        /// Despite the name, this also records: each call overwrites the stored time with the local
        /// clock's now and returns it.
        /// </summary>
        public DateTime GetTimeWhenPause()
        {
            return timeOfPause = DateTime.Now;
        }

        public DateTime GetTimeWhenBackFromPause()
        {
            return timeOfReturn = DateTime.Now;
        }
    }
