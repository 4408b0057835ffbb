using NLog;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    /// <summary>
    /// ConsoleManager's writing, called on the message itself.
    /// </summary>
    public static class ConsoleManagerExtensions
    {
        public static void WriteToConsole(this string message, Logger logger)
        {
            ConsoleManager.WriteToConsole(message, logger);
        }
    }
}
