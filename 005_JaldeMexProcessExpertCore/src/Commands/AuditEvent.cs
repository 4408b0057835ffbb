/*
 * Three commands that hand a message to the audit provider. Each one's Initialize defaults it to a
 * non-system event with INFORMATION severity. The commands differ in which of their members reach
 * the provider. NotifyAllClient formats Message against UserName and always records an
 * informational, non-system event. NotifyCurrentClient records on the current client with its own
 * severity, system flag and IsToAll. AuditEvent records Message with its own severity and system
 * flag.
 */
namespace JaldeMex.ProcessExpert.Core.Commands
{
    using System.Globalization;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class NotifyAllClient : StaticTargetCommand
    {
        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public TrailSeverity Severity { get; set; }

        [DataMember]
        public bool System { get; set; }

        [DataMember]
        public bool IsToAll { get; set; }

        [DataMember]
        public string UserName { get; set; }

        public override Result Execute()
        {
            // Severity, System and IsToAll are not read here; the event is always INFORMATION and
            // non-system. Message is a composite format string with UserName as {0}. For example,
            // "Logged on {0}" with UserName "op1" records "Logged on op1". A placeholder such as
            // {1} makes string.Format throw FormatException.
            SvcExecutionContext.Current.AuditProvider.RecordEvent(TrailSeverity.INFORMATION,false, string.Format(CultureInfo.InvariantCulture, this.Message, this.UserName));
            return new Result { IsSuccess = true };
        }

        public override bool CanExecute()
        {
            return true;
        }

        public override void Initialize()
        {
            // These defaults make the event non-system with INFORMATION severity.
            this.System = false;
            Severity = TrailSeverity.INFORMATION;
        }

    }
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class NotifyCurrentClient : StaticTargetCommand
    {
        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public TrailSeverity Severity { get; set; }

        [DataMember]
        public bool System { get; set; }

        [DataMember]
        public bool IsToAll { get; set; }


        public override Result Execute()
        {
            // The raw Message is passed without formatting, together with the command's own
            // Severity, System and IsToAll values.
            SvcExecutionContext.Current.AuditProvider.RecordEventOnCurrentClient(this.Severity, this.System, Message, this.IsToAll);
            return new Result { IsSuccess = true };
        }

        public override bool CanExecute()
        {
            return true;
        }

        public override void Initialize()
        {
            this.System = false;
            Severity = TrailSeverity.INFORMATION;
        }
    }
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class AuditEvent : StaticTargetCommand
    {
        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public TrailSeverity Severity { get; set; }

        [DataMember]
        public bool System { get; set; }

        public override Result Execute()
        {
            // Message is recorded with the command's own Severity and System flag. Unlike
            // NotifyAllClient, no string.Format is applied.
            SvcExecutionContext.Current.AuditProvider.RecordEvent(this.Severity,this.System, Message);
            return new Result { IsSuccess = true };
        }

        public override bool CanExecute()
        {
            return true;
        }

        public override void Initialize()
        {
            this.System = false;
            Severity = TrailSeverity.INFORMATION;
        }


    }
}
