/*
 * Helps WCF services read the calling client's remote endpoint from the current operation context,
 * and resolves a URI host to an IP address.
 */
namespace JaldeMex.ProcessExpert.FoundationUtils
{
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Channels;

public static class WcfHelper
{
public static string CallerAddress
{
get
{
var context = OperationContext.Current;

// Null when called outside a WCF operation.
if (context == null)
{
return null;
}

var property = context.IncomingMessageProperties[RemoteEndpointMessageProperty.Name]
as RemoteEndpointMessageProperty;
return (property != null) ? property.Address : null;
}
}

public static RemoteEndpointMessageProperty CallerEndpoint
{
get
{
var context = OperationContext.Current;
return context == null
? null
: context.IncomingMessageProperties[RemoteEndpointMessageProperty.Name]
as RemoteEndpointMessageProperty;
}
}

public static IPAddress GetHostIpAddress(Uri uri)
{
var name = uri.GetComponents(UriComponents.Host, UriFormat.UriEscaped);

IPAddress ipAddress;
// A literal address in the URI is returned as is, without a DNS lookup.
if (IPAddress.TryParse(name, out ipAddress))
{
return ipAddress;
}

var ipHostEntry = Dns.GetHostAddresses(name);

if (ipHostEntry.Length == 0)
{
throw new ArgumentException(name);
}

// Picks the first IPv4 address; if DNS returns only IPv6 addresses, the result is null rather than
// an exception.
return ipHostEntry.FirstOrDefault(i => i.AddressFamily == AddressFamily.InterNetwork);
}
}
}
