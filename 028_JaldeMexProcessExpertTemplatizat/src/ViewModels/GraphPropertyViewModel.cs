/*
 * Presents a Property as a pin with the default ports that allows filtering, and passes its
 * auto-bounded checks to AutoBoundedExtension.
 */
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port.Events;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Templatization;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class GraphPropertyViewModel : GraphPinViewModel, IAutoBoundedMember
    {
        public GraphPropertyViewModel(Property model, IViewFrame frame, IList<object> args)
            : base(model, frame, args)
        {
            this.AllowFilter = true;
        }

        protected override void InitializePorts()
        {
            this.InitializeDefaultPorts();
        }

        public bool CanCreateAutoBoundedObject()
        {
            return AutoBoundedExtension.CanCreateAutoBoundedObject(this);
        }

        public bool CanOptimizeBindings()
        {
            return AutoBoundedExtension.CanOptimizeBindings(this);
        }

        public override DefaultPort GetPort(object sender)
        {
            // The sender is resolved against the ports set up by InitializeDefaultPorts.
            return this.GetDefaultPort(sender);
        }
    }
}
