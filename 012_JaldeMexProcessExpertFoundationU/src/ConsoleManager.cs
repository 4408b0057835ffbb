using System;
using NLog;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    /// <summary>
    /// Writes a message to the program's console and to a log.
    /// </summary>
    public static class ConsoleManager
    {
        public static void WriteToConsole(string message, Logger logger)
        {
            Console.WriteLine(message);
            logger?.Info(message);
        }

        public static void WriteToConsole(Exception exception, Logger logger)
        {
            Console.WriteLine(exception);
            logger?.Error(exception, exception?.Message);
        }
    }
}
