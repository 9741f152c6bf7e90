/*
 * Returns the whole seconds, or milliseconds when ms is true, since the Unix epoch in UTC, rounded
 * by Convert.ToInt64.
 */
using System;
public class TimeUtil
{

    public static long GetTimeStamp(bool ms = false)
    {
        TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
        long timestamp;
        if (!ms)
        {
            timestamp = Convert.ToInt64(ts.TotalSeconds);
        }
        else
        {
            timestamp = Convert.ToInt64(ts.TotalMilliseconds);
        }
        return timestamp;
    }

}
