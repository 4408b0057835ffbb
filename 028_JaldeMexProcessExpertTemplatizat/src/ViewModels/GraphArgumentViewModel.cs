/*
 * Presents a template argument as a pin on the graph canvas. The identifier is read from the
 * underlying Member and, inside an extension compartment, is formatted together with that
 * compartment's extension. Ports are the defaults, and port compatibility is narrowed for sources
 * in the same graph block. The auto-bounded checks hand this view model to AutoBoundedExtension.
 */
using System.Collections.Generic;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.CanvasFoundation;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class GraphArgumentViewModel : GraphPinViewModel, IAutoBoundedMember
    {
        /// <summary>
        /// Get the identifier of the argument.
        /// <para>For extension parameters, it adds the type of extension it belongs to.</para>
        /// </summary>
        public override string Identifier
        {
            get
            {
                GraphCompartmentViewModel compartment = GraphParent as GraphCompartmentViewModel;
                // Any other parent, or a compartment whose identifier is null or not "Extension",
                // falls through to the plain member identifier.
                if (compartment != null && compartment.Identifier != null && compartment.Identifier.Equals("Extension"))
                {
                    return System.String.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.ExtensionsIdentifier, ((Member)Model).Identifier, compartment.Extension);
                }
                return ((Member)Model).Identifier;
            }
        }

        #region Ctor/Dtor

        public GraphArgumentViewModel(Argument model, IViewFrame frame, IList<object> args)
            : base(model, frame, args)
        {
        }

        #endregion

        protected override void InitializePorts()
        {
            this.InitializeDefaultPorts();
        }


        public override List<DefaultPort> GetIncompatiblePorts(DefaultPort source)
        {
            var owner = source.LogicalOwner as GraphMemberViewModel;
            // A source port whose owner is not a GraphMemberViewModel, or sits in another graph
            // block, keeps the base rules.
            if( owner == null || !owner.GraphBlock.Equals(GraphBlock) )
                return base.GetIncompatiblePorts(source);

            // A source port from a member of this same block marks both of this argument's ports
            // as incompatible.
            return new List<DefaultPort> { LeftPort, RightPort };
        }

        public bool CanCreateAutoBoundedObject()
        {
            return AutoBoundedExtension.CanCreateAutoBoundedObject(this);
        }

        public bool CanOptimizeBindings()
        {
            return AutoBoundedExtension.CanOptimizeBindings(this);
        }

        public override JaldeMex.ProcessExpert.CanvasFoundation.Core.Port.DefaultPort GetPort(object sender)
        {
            return this.GetDefaultPort(sender);
        }
    }
}
