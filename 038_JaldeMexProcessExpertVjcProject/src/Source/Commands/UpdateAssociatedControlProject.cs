/*
 * Data-contract command that assigns ControlProject to the tag container it targets; in this class
 * ControlProject is the only data member carried when serialized. Execute locks the container
 * under its identifier before assigning and returns a freshly created Result. CanExecute always
 * allows it, and Initialize enables it.
 */
namespace JaldeMex.ProcessExpert.Vjc.Project.Source.Commands
{
    using Core;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project.Source.Commands")]
    public class UpdateAssociatedControlProject : StaticTargetCommand
    {
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        [DataMember]
        public JaldeMex.ProcessExpert.Project.Project ControlProject { get; set; }

        public override Result Execute()
        {
            var result = new Result();

            // A Target that is not a TagContainer throws InvalidCastException here, before any
            // lock is taken.
            var tagContainer = (TagContainer)Target;

            tagContainer.LockForModification(tagContainer.Identifier);

            try
            {
                tagContainer.AssociatedControlProject = ControlProject;
            }
            catch (Exception)
            {
                // Any failure in the property setter surfaces as a ServerException instead.
                throw new ServerException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Execption while updating controlproject", tagContainer.Identifier));
            }

            return result;
        }

        public override bool CanExecute()
        {
            return true;
        }

        public override void Initialize()
        {
            IsEnabled = true;
        }
    }
}
