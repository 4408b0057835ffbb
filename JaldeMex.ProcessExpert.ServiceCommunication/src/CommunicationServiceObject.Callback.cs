// Duplex channels whose callbacks go to an object of the caller's (the tool connectors of part 047),
// made by a communication object that has no dispatcher.
using System;
using System.ServiceModel;

namespace JaldeMex.ProcessExpert.ServiceCommunication
{
    public partial interface ICommunicationService
    {
        T GetServiceWithCallback<T, TCallback>(TCallback callback) where T : class;
    }

    public partial class CommunicationServiceObject
    {
        public CommunicationServiceObject() : this(null)
        {
        }

        /// <summary>
        /// An open duplex channel to contract T whose callbacks reach <paramref name="callback"/>;
        /// it is closed by <see cref="Shutdown"/>.
        /// </summary>
        public T GetServiceWithCallback<T, TCallback>(TCallback callback) where T : class
        {
            if (this.serverAddress == null)
            {
                throw new CommunicationProcessingException("The communication with the server is not initialized.");
            }

            var endpoint = new EndpointAddress(this.AddressOf(this.serverAddress, typeof(T)));
            var factory = new DuplexChannelFactory<T>(new InstanceContext(callback), Binding(typeof(T)), endpoint);
            factory.Endpoint.EndpointBehaviors.Add(new CallerHeaders(this.Session, null, Guid.Empty));
            T channel = factory.CreateChannel();
            ((ICommunicationObject)channel).Open();
            this.channels[Key(typeof(T), typeof(TCallback).FullName, Guid.NewGuid())] = channel;
            return channel;
        }
    }
}
