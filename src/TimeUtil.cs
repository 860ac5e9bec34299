/*
 * Converts between DateTime values and Unix-time seconds measured from the epoch field.
 */
using System;

public static class TimeUtil
{
    static DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, 0);

    public static int ToUnixTime(DateTime dateTime)
    {
        // The int cast drops fractional seconds.
        return (int)(dateTime - UnixEpoch).TotalSeconds;
    }

    public static DateTime ToDateTime(long unixTime)
    {
        return UnixEpoch.AddSeconds(unixTime);
    }
}
