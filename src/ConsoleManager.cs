/*
 * Writes the given text as one line to standard output.
 */
using System;

namespace JellyfinRPC
{
    class ConsoleManager
    {
        public static void WriteToConsole(string text)
        {
            Console.WriteLine(text);
        }
    }
}
