/*
 * Collects the names of custom WCF message headers, plus a namespace value, as static read-only
 * strings, so senders and receivers spell them the same way. Being readonly fields rather than
 * constants, their values are read at run time and are not copied into other assemblies at compile
 * time.
 */
namespace JaldeMex.ProcessExpert.FoundationUtils
{
public static class WcfMessageHeaderNames
{
public static readonly string AgentId = "AgentID";

public static readonly string AsyncInvocation = "AsyncInvocation";

public static readonly string CallerId = "CallerID";

public static readonly string CallerName = "CallerName";

public static readonly string ClientId = "ClientID";

public static readonly string InMemoryLongEditionId = "InMemoryLongEditionID";

public static readonly string InvocationId = "InvocationID";

public static readonly string KeyboardLayout = "KeyboardLayout";

public static readonly string MachineName = "MachineName";

public static readonly string Namespace = "ZalmeTra.ProcessExpert";

public static readonly string ScreenResolution = "ScreenResolution";

public static readonly string SessionId = "SessionID";

public static readonly string Stage = "Stage";

public static readonly string System = "System";

public static readonly string UiEnvironmentType = "UiEnvironmentType";
}
}
