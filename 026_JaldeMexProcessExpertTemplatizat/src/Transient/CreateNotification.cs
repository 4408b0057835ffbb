/*
 * Builds a transient notification that describes a create action at the formatted path of a target
 * group.
 */
using System;
using System.Globalization;
using JaldeMex.ProcessExpert.Core;

namespace JaldeMex.ProcessExpert.Templatization.Transient
{
    public class CreateNotification : TransientNotification
    {        
        public CreateNotification(Group target, Type type)
        {
            Action = "Create";
            Path = Helper.Format(target);
            // Any subclass of BaseTemplate is reported as Template and anything else as Folder;
            // BaseTemplate itself is not its own subclass, so it yields Folder.
            var concreteType = type.IsSubclassOf(typeof(BaseTemplate)) ? "Template" : "Folder";
            Message = string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Create", type.Name);
            EntityType = concreteType;
        }
    }    
}
