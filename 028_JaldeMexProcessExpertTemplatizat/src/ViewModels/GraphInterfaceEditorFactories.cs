/*
 * Factories for the interface editor: after normal registration, the port view model whose model
 * equals the base template's first element is marked as port A.
 */
using System;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
    using Data;
	using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.ElementsViewModel;

    public class GraphInterfaceEditorFactories : GraphFactories
    {
        public GraphInterfaceEditorFactories(BaseTemplateEditorContext context)
            : base(context)
        {
        }

        protected override void OnViewModelProvided(Object model, GraphObject generated)
        {
            // The base runs first, so mapping, binding completion and design are in place before
            // the port is flagged.
            base.OnViewModelProvided(model, generated);

            var port = generated as GraphPortViewModel;
            if (port != null && Context.BaseTemplate.Elements[0].Equals(((ViewModelBase)generated).Model))
            {
                port.IsPortA = true;
            }
        }
    }
}
