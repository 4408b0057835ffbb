/*
 * Creates an OFS service handler on the target computer hardware. CanExecute asks OfsService
 * whether creation is allowed and keeps its reason for display when disabled; Create builds the
 * service from the template information held by the base class.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class CreateOfsService : CreateServiceHandler
    {
        public override void Initialize()
        {
            IsEnabled = CanExecute();
        }

        public override string HardwareFamilyValue
        {
            get { return "OFS"; }
        }

        public override string UserCanceledMsg
        {
            get { return "Create OFS Service cancelled"; }
        }

        public override bool CanExecute()
        {
            string cannotExecuteReason;
            // Target must be ComputerHardware; the cast throws otherwise.
            bool canCreate = OfsService.CanCreate((ComputerHardware)Target, out cannotExecuteReason);
            ReasonIfDisabled = cannotExecuteReason;
            return canCreate;
        }

        public override ServiceHandler Create()
        {
            ComputerHardware target = (ComputerHardware)Target;
            // TemplateInfo is cast to BaseTemplate to read its identifier and formatted version.
            return target.Create((ComputerHardware hardware) => OfsService.Create(target, ((BaseTemplate)TemplateInfo).Identifier, ((BaseTemplate)TemplateInfo).Version.Format()));
        }
    }
}
