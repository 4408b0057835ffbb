/*
 * Immutable carrier of one message: an action name, its text content, and whether a reply line is
 * expected.
 */
namespace JaldeMex.ProcessExpert.FoundationUtils.CriticalCommunication
{
public class ShortTextMessage
{
public ShortTextMessage(string action, string content, bool mustReply)
{
Action = action;
Content = content;
MustReply = mustReply;
}

public string Action { get; private set; }

public string Content { get; private set; }

public bool MustReply { get; private set; }
}
}
