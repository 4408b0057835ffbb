/*
 * Marks a class as a MEF export under the StartPageOperationCommand contract and publishes
 * DisplayOrder as export metadata; it is allowed once per class and is not inherited.
 */
using System;
using System.ComponentModel.Composition;

namespace JaldeMex.ProcessExpert.ClientEssentials.Commands
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    [MetadataAttribute]
    public sealed class PluginToStartPageOperationAttribute : ExportAttribute
    {
        public int DisplayOrder { get; private set; } 

        public PluginToStartPageOperationAttribute(int displayOrder) : base(typeof(StartPageOperationCommand))
        {
            this.DisplayOrder = displayOrder;
        }
    }
}
