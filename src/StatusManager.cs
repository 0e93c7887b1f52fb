/*
 * Writes a status text as one line to standard output.
 */
using System;

namespace JellyfinRPC
{
    class StatusManager
    {
        public static void WriteStatusLine(string status)
        {
            Console.WriteLine(status);
        }
    }
}
