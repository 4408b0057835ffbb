/*
 * Waits for a key press on the console, then calls ServiceManager.Start with null.
 */
using JaldeMex.ProcessExpert.ServerManager.ServerManagerControl;
using System;
namespace ServerConsole
{
    class ServerConsole
    {
        static void Main(string[] args)
        {
            Console.ReadKey();

            ServiceManager.Start(null);
        }
    }
}
