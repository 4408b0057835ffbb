/*
 * Converts messages to and from one text line of the form Action=...;Content=...;Reply=True or
 * False, the wire format of the messaging client.
 */
namespace JaldeMex.ProcessExpert.FoundationUtils.CriticalCommunication
{
using System;
using System.Globalization;

using System.Text.RegularExpressions;

public class ShortTextMessageFormatter
{
readonly string messageFormat = "Action={0};Content={1};Reply={2}";

/// <summary>
/// Groups are greedy, so content containing ";Reply=" splits at its last occurrence; Reply must be
/// exactly True or False, as bool.ToString writes it.
/// </summary>
readonly Regex messageFormatExp = new Regex(@"^(?:Action=)(.*)(?:;Content=)(.*)(?:;Reply=)(True|False)$");

public string Serialize(ShortTextMessage message)
{
return String.Format(CultureInfo.InvariantCulture, messageFormat, message.Action, message.Content, message.MustReply);
}

public ShortTextMessage Deserialize(string message)
{
if (!String.IsNullOrWhiteSpace(message))
{
var match = messageFormatExp.Match(message);
if (match.Success)
{
return new ShortTextMessage(match.Groups[1].Value, match.Groups[2].Value, bool.Parse(match.Groups[3].Value));
}
}

// Null for blank or non-matching input.
return null;
}
}
}
