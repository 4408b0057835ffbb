using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;

namespace JaldeMex.ProcessExpert.Kernel
{
    /// <summary>The server states a console command's condition asks for.</summary>
    public static class CommandCondition
    {
        public const Prerequisite RequiredServerStop = Prerequisite.ServerStopped;

        public const Prerequisite RequiredServerStart = Prerequisite.ServiceRunning;
    }
}
