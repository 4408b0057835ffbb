namespace JaldeMex.ProcessExpert.Dashboard.Commands
{
    using System.ComponentModel.Composition;
    using FoundationEssentials.KernelCommands;

    /// <summary>
    /// "Client": starts the engineering client installed beside the server.
    /// </summary>
    [Export(typeof(Command))]
    public class StartEngineeringClient : StartClient
    {
        public override string Name => "Client";

        protected override string ExeName => "EngineeringClient.exe";
    }

    /// <summary>
    /// "OperationClient": starts the operation client installed beside the server.
    /// </summary>
    [Export(typeof(Command))]
    public class StartOperatingClient : StartClient
    {
        public override string Name => "OperationClient";

        protected override string ExeName => "OperationClient.exe";
    }
}
