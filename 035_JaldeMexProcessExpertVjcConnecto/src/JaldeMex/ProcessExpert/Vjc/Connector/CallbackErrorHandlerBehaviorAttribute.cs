namespace JaldeMex.ProcessExpert.Vjc.Connector
{
    using System;
    using System.Diagnostics;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Description;
    using System.ServiceModel.Dispatcher;

    /// <summary>
    /// Puts an error handler on the callback side of a duplex channel, so an exception thrown by a
    /// callback operation is traced and does not fault the channel to the server.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CallbackErrorHandlerBehaviorAttribute : Attribute, IEndpointBehavior, IErrorHandler
    {
        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            clientRuntime.CallbackDispatchRuntime.ChannelDispatcher.ErrorHandlers.Add(this);
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }

        public bool HandleError(Exception error)
        {
            Trace.TraceError("Callback operation failed: {0}", error);
            return true;
        }

        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
        }
    }
}
