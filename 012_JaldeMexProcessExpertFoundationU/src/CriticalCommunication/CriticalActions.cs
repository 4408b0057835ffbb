/*
 * Declares the action names PING, KEEPALIVE and REPLY as string constants, plus contracts for a
 * disposable message service that starts, stops and exposes an address, and for a handler of short
 * text requests.
 */
using System;

namespace JaldeMex.ProcessExpert.FoundationUtils.CriticalCommunication
{
    public static class CriticalActions
    {
        public const string Ping = "PING";
        public const string KeepAlive = "KEEPALIVE";
        public const string Reply = "REPLY";
    }

    public interface ICriticalMessageService : IDisposable
    {
        // Methods
        void StartService();
        void StopService();

        // Properties
        string Address { get; }
    }

    public interface ICriticalRequestHandler
    {
        // Methods
        string HandleRequestAndReply(ShortTextMessage request);
        /// <summary>
        /// Unlike HandleRequestAndReply, this yields no string result.
        /// </summary>
        void HandleRequest(ShortTextMessage request);
    }
}
