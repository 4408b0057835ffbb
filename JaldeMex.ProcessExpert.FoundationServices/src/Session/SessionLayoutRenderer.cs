using System.Diagnostics;
using System.Text;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using NLog;
using NLog.LayoutRenderers;

namespace JaldeMex.ProcessExpert.FoundationServices.Session
{
    /// <summary>
    /// ${session} in a log layout: the user of the client session the logging code runs for, or,
    /// outside one, the account and terminal session of this process.
    /// </summary>
    [LayoutRenderer("session")]
    public class SessionLayoutRenderer : LayoutRenderer
    {
        protected override void Append(StringBuilder builder, LogEventInfo logEvent)
        {
            var session = SvcExecutionContext.Current?.Info?.Session;
            if (session != null)
            {
                builder.Append(session.User).Append('@').Append(session.ClientHostName).Append(':').Append(session.TerminalSessionId);
                return;
            }

            builder.Append(System.Environment.UserName).Append(':').Append(Process.GetCurrentProcess().SessionId);
        }
    }
}
