/*
 * Receives log lines over loopback UDP and writes them to an IWriter. The constructor binds the
 * socket and starts a background thread. That thread blocks in Receive, decodes each datagram as
 * UTF-8 and hands it to Write. Write parses log4j XML events or falls back to the raw text, and
 * WriteLine picks a colour by level. Close sets the closed flag and closes the socket, which makes
 * the pending Receive throw and ends the thread.
 */
namespace JaldeMex.ProcessExpert.Dashboard
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;
    using System.Xml.Linq;
    using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;

    /// <summary>
    /// Listens on a loopback UDP port for the log events NLog's network target sends (log4j XML
    /// events) and writes each to the terminal, coloured by its level. With writeLevel the level
    /// precedes the message.
    /// </summary>
    public sealed class NLogReceiver : IDisposable
    {
        /// <summary>
        /// The namespace URI serves only to match element names; nothing is ever fetched from it.
        /// </summary>
        private static readonly XNamespace Log4J = "http://jakarta.apache.org/log4j/";
        private readonly UdpClient client;
        private readonly IWriter writer;
        private readonly bool writeLevel;
        /// <summary>
        /// The flag is volatile so that the receive thread sees the write made by Close on another
        /// thread.
        /// </summary>
        private volatile bool closed;

        public NLogReceiver(int port, IWriter writer, bool writeLevel)
        {
            this.writer = writer;
            this.writeLevel = writeLevel;
            // Binding to loopback admits only local senders. If the port is already taken, the
            // constructor throws before any thread starts.
            client = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
            // As a background thread, it does not keep the process alive at exit.
            new Thread(Receive) { IsBackground = true, Name = "NLogReceiver " + port }.Start();
        }

        public void Close()
        {
            closed = true;
            client.Close();
        }

        public void Dispose()
        {
            Close();
        }

        private void Receive()
        {
            // Receive overwrites this endpoint with each datagram's sender; the value is not used
            // afterwards.
            var from = new IPEndPoint(IPAddress.Any, 0);
            while (!closed)
            {
                byte[] data;
                try
                {
                    data = client.Receive(ref from);
                }
                catch (SocketException)
                {
                    // A failed receive is skipped. If it failed because Close was called, the loop
                    // test then ends the thread.
                    continue;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }

                Write(Encoding.UTF8.GetString(data));
            }
        }

        private void Write(string text)
        {
            string level = "INFO", message = text;
            try
            {
                // The prefix declares the log4j namespace the event's own text leaves undeclared.
                var root = XElement.Parse("<events xmlns:log4j=\"" + Log4J.NamespaceName + "\">" + text + "</events>");
                foreach (var evt in root.Elements(Log4J + "event"))
                {
                    // A missing level attribute keeps the previous level, which starts as INFO.
                    // The level is uppercased so that "warn" matches WARN.
                    level = ((string)evt.Attribute("level") ?? level).ToUpperInvariant();
                    message = (string)evt.Element(Log4J + "message") ?? string.Empty;
                    var exception = (string)evt.Element(Log4J + "throwable");
                    WriteLine(level, string.IsNullOrEmpty(exception) ? message : message + Environment.NewLine + exception);
                }

                // Well-formed XML that contains no log4j event returns here without writing
                // anything.
                return;
            }
            catch (System.Xml.XmlException)
            {
                // Not an XML event: the datagram is the message itself.
            }

            // Here the whole datagram is written as the message, with trailing newlines removed.
            WriteLine(level, message.TrimEnd());
        }

        private void WriteLine(string level, string message)
        {
            string color;
            switch (level)
            {
                case "FATAL":
                case "ERROR":
                    color = "OrangeRed";
                    break;
                case "WARN":
                    color = "Yellow";
                    break;
                case "DEBUG":
                case "TRACE":
                    color = "Gray";
                    break;
                default:
                    color = "LightGray";
                    break;
            }

            // Passing the text as the argument to "{0}" keeps any braces in the message from being
            // read as format placeholders.
            writer.WriteColorLine(color, "{0}", writeLevel ? level + " " + message : message);
        }
    }
}
