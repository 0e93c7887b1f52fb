using System;

namespace JellyfinRPC
{
    class Utils
    {
        /// <summary>
        /// Seconds since 1970-01-01 UTC. Local times are turned to UTC first; others, such as the
        /// year-1 times made from ticks, are counted as they are, so they give negative values
        /// whose differences stay right.
        /// </summary>
        public static long DateTimeInUnix(DateTime dateTime)
        {
            if (dateTime.Kind == DateTimeKind.Local) dateTime = dateTime.ToUniversalTime();
            return (long)(dateTime - new DateTime(1970, 1, 1)).TotalSeconds;
        }
    }
}
