/*
 * Wraps a TcpClient as a line-based message channel: each message is serialized by the formatter
 * into one line, written and flushed, and incoming lines are read through a buffered line reader.
 * Stream access is set up in the constructor when given an already connected socket, or after
 * Connect; until then reading and sending throw CommunicationException. Each successful read or
 * write stamps the last-used time that IdleTime measures from. Close shuts the socket and streams
 * once, guarded by a volatile flag.
 */
namespace JaldeMex.ProcessExpert.FoundationUtils.CriticalCommunication
{
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading.Tasks;

public class ShortTextMessagingClient:IDisposable
{
readonly ShortTextMessageFormatter formatter = new ShortTextMessageFormatter();
readonly TcpClient client;
NetworkStream stream;
BufferedLineReader reader;
StreamWriter writer;
volatile bool isClosed;
/// <summary>
/// Set only once stream, reader and writer all exist; EnsureConnection gates reads and writes on
/// it.
/// </summary>
bool connectionInialized;
/// <summary>
/// Starts at DateTime.MinValue, so IdleTime is very large until the first read or write.
/// </summary>
DateTime lastUsedTime;

public ShortTextMessagingClient(TcpClient client)
{
this.client = client;

if (this.client.Connected)
{
InitializeStreamAccess();
}
}

public TcpClient TcpClient
{
get { return client; }
}

public TimeSpan IdleTime
{
get
{
return DateTime.Now - lastUsedTime;
}
}

public bool IsConnected
{
get { return SocketHelper.IsSocketConnected(client.Client); }
}

public bool IsDataAvailable
{
get
{
return reader != null && reader.DataAvailable;
}
}

[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "OK here")]
public bool Connect(IPAddress address, int port, TimeSpan timeout)
{
try
{
var connectTask = TcpClient.ConnectAsync(address, port);
// The faulted continuation observes the connect exception so it is not left unobserved.
connectTask.ContinueWith(HandleConnectionExceptions, TaskContinuationOptions.OnlyOnFaulted);
// Wait returns after the timeout even if the connect is still pending, and throws if the connect
// faulted, which the catch turns into false.
connectTask.Wait(timeout);
// Proceeds only if the socket now reports connected, so a timed-out or refused connect returns
// false.
InitializeStreamAccess();
return connectionInialized;
}
catch (Exception)
{
return false;
}
}

public ShortTextMessage ReadMessage()
{
EnsureConnection();
var message = reader.ReadFirstLine();
var msg = formatter.Deserialize(message);
// An unparseable line still counts as use, though the returned message is null.
lastUsedTime = DateTime.Now;
return msg;
}

[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "OK here")]
public bool SendMessage(ShortTextMessage message)
{
// Sits outside the try, so an uninitialized client throws CommunicationException instead of
// returning false.
EnsureConnection();
try
{
var messageText = formatter.Serialize(message);
writer.WriteLine(messageText);
writer.Flush();
lastUsedTime = DateTime.Now;
return true;
}
catch (Exception e)
{
ConsoleManager.WriteToConsole(e, Loggers.Infrastructure);
return false;
}
}

public void Close()
{
if (!isClosed)
{
try
{
// The socket closes first, then reader, writer and stream; the finally marks the client closed
// even if a dispose throws, so a second Close does nothing.
TcpClient.Close();
if (reader != null)
{
reader.Dispose();
}
if (writer != null)
{
writer.Dispose();
}
if (stream != null)
{
stream.Dispose();
}
}
finally
{
isClosed = true;
}
}
}

public void Dispose()
{
Dispose(true);
GC.SuppressFinalize(this);
}

void Dispose(bool disposing)
{
if (disposing)
{
Close();
}
}

void HandleConnectionExceptions(Task task)
{
if (task.Exception != null)
{
// Returning true for every inner exception marks them all handled.
task.Exception.Handle(e => true);
}
}

void EnsureConnection()
{
if (!connectionInialized) throw new CommunicationException("Socket not connected!");
}

void InitializeStreamAccess()
{
// When the socket is not connected, the fields stay null and the flag stays false.
if (IsConnected)
{
connectionInialized = true;
stream = client.GetStream();
reader = new BufferedLineReader(stream);
writer = new StreamWriter(stream);
}
}

~ShortTextMessagingClient()
{
Dispose(false);
}
}
}
