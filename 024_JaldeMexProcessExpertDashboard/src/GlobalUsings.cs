// The console's code names the server's states and the client sessions without the namespace
// the kernel declares them in.
global using ServerStatus = JaldeMex.ProcessExpert.FoundationEssentials.Messaging.ServerStatus;
global using IClientSession = JaldeMex.ProcessExpert.FoundationEssentials.Services.IClientSession;
global using ClientType = JaldeMex.ProcessExpert.FoundationEssentials.Services.ClientType;
