/*
 * Keeps one lazily opened TCP connection to a fixed server and sends it short text messages,
 * either waiting for a reply line or posting without one. The host in the constructor's URI is
 * resolved to an IP address once. Every public call takes the same lock, so a send and its reply
 * read are never interleaved with another thread's call. Before each send the connection is
 * checked; if it has dropped, the old client is closed on a background task and one fresh connect
 * is attempted. Failures reported by the messaging client come back as false or an empty string.
 */
namespace JaldeMex.ProcessExpert.FoundationUtils.CriticalCommunication
{
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

public class CriticalMessagingClient:IDisposable
{
private readonly IPAddress ipAddress;
private readonly int port;
private ShortTextMessagingClient connection;
private readonly TimeSpan connectionTimeout;
/// <summary>
/// Guards the connection field; all public calls and the connection repair run under it.
/// </summary>
private readonly object syncRoot = new object();

public CriticalMessagingClient(string serverAddress, int port, TimeSpan connectionTimeout)
{
// Only the host part of this URI is used; the port comes from the separate argument.
var uri = new Uri(serverAddress);
ipAddress = WcfHelper.GetHostIpAddress(uri);
this.port = port;
this.connectionTimeout = connectionTimeout;
}

public bool PingServer()
{
lock (syncRoot)
{
// Monitor locks are re-entrant, so the nested lock taken by PostMessage does not deadlock; true
// only means the line was written.
return PostMessage("PING", string.Empty);
}
}

public string SendMessage(string action, string args)
{
lock (syncRoot)
{
if (EnsureConnection())
{
if (connection.SendMessage(new ShortTextMessage(action, args, mustReply: true)))
{
// Reads the next line as the reply; an unparseable line gives null and so an empty result.
var result = connection.ReadMessage();
if (result != null)
{
return result.Content;
}
}
}
// One empty string covers no connection, a failed write and an unparseable reply.
return string.Empty;
}
}

public bool PostMessage(string action, string args)
{
lock (syncRoot)
{
if (EnsureConnection())
{
return connection.SendMessage(new ShortTextMessage(action, args, mustReply:false));
}
return false;
}
}

public void Dispose()
{
Dispose(true);
GC.SuppressFinalize(this);
}

private bool EnsureConnection()
{
EnsureClient();
if (!connection.IsConnected)
{
// Only one reconnect is tried per call; the result is whatever the new socket then reports.
AbortExistingConnection();
EnsureClient();
}
return connection.IsConnected;
}

private void AbortExistingConnection()
{
var old = connection;
// Clearing the field first lets EnsureClient build a new client at once, while the slow close runs
// off the lock on a pool thread.
connection = null;
Task.Run(() => CloseClient(old));
}

private void EnsureClient()
{
if (connection == null)
{
// Writes time out after 5 s and reads after 60 s, so a call waiting for a reply blocks about a
// minute at most per read.
var client = new TcpClient
{
SendTimeout = 5000,
ReceiveTimeout = 60000
};
connection = new ShortTextMessagingClient(client);
// The returned flag is ignored; EnsureConnection checks IsConnected afterwards instead.
connection.Connect(ipAddress, port, connectionTimeout);
}
}

[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "OK here")]
private static void CloseClient(ShortTextMessagingClient theClient)
{
try
{
theClient.Close();
}
catch (Exception e)
{
// Errors are only logged, since nothing waits on the close task.
ConsoleManager.WriteToConsole(e, Loggers.Infrastructure);
}
}

private void Dispose(bool disposing)
{
if (disposing && connection != null)
{
connection.Dispose();
}
}

~CriticalMessagingClient()
{
Dispose(false);
}
}
}
