using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
  /// <summary>
  /// Command to switch the connected state of an exposed port member.
  /// </summary>
  public class SwitchIsConnected : Command
  {
    /// <summary>
    /// The handle.
    /// </summary>
    public override void Handle()
    {
      (Aggregate as Template).SwitchExposedPortMemberIsConnected(Target as ExposedPortMember);
    }
  }
}
