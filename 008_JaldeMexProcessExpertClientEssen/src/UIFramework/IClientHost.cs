namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
    using JaldeMex.ProcessExpert.CommandsCore;
    using JaldeMex.ProcessExpert.FoundationEssentials.EventArgs;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.FoundationUtils.Configuration;
    using JaldeMex.ProcessExpert.ServiceCommunication;

    /// <summary>
    /// The client application's host, as the UI framework and the work areas reach it through
    /// ClientContext.Instance.Host.
    /// </summary>
    public interface IClientHost : IDisposable
    {
        event EventHandler LoginFailed;

        event EventHandler<LogOnEventArgs> LoginSucceeded;

        IMessagingService MessageService { get; }

        ICommunicationService CommunicationObject { get; }

        UiExtensionsRepository AppExtension { get; }

        /// <summary>
        /// The name the frames of the application work area are opened under.
        /// </summary>
        string MainApplicationName { get; }

        ILogonService LogonService { get; }

        IGuiManager UiManager { get; }

        IFileTransferClient FileTransferClient { get; }

        ITransactionManager TransactionManager { get; }

        IConfiguration Configuration { get; }

        ICommandFactory CommandFactory { get; }

        ClientType ExecutionDomain { get; }

        string LastConnectedServer { get; }
    }
}
