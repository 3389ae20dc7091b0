using System;

namespace DRAREBEX.DRAREBEXEngine.UtilityService
{
    public static class TimeUtility
    {
        /// <summary>
        /// Formats as mm:ss.ff, so 65.3 seconds gives "01:05.30".
        /// </summary>
        public static string ToStopWatchString(TimeSpan time)
        {
            return string.Format("{0:00}:{1:00}.{2:00}", (int)time.TotalMinutes, time.Seconds, time.Milliseconds / 10);
        }
    }
}
