// The console's code names the server's states without the namespace the kernel declares them in.
global using ServerStatus = JaldeMex.ProcessExpert.FoundationEssentials.Messaging.ServerStatus;
