/*
 * Builds the template editor's inspector map and picks a view model per parameter: the constructor
 * adds eight model types to the base map, and GetViewModelContextInfo handles Parameter senders
 * itself, passing every other sender to the base class.
 */
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Utilities.Extensions;
using System;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    public class InspectorTemplateEditorProvider : InspectorBaseTemplateEditorProvider
    {
        public InspectorTemplateEditorProvider()
        {
            this.Mapper.Add(typeof(Templatization.Parameter), typeof(InspectorParameterViewModel));
            this.Mapper.Add(typeof(Templatization.IncludedPort), typeof(InspectorIncludedPortViewModel));
            this.Mapper.Add(typeof(Templatization.Argument), typeof(InspectorArgumentViewModel));
            this.Mapper.Add(typeof(Templatization.Function), typeof(InspectorFunctionViewModel));
            this.Mapper.Add(typeof(Templatization.InputValue), typeof(InspectorInputValueViewModel));
            this.Mapper.Add(typeof(Templatization.ExposedElementary), typeof(InspectorExposedElementaryViewModel));
            this.Mapper.Add(typeof(Templatization.ExposedNested), typeof(InspectorExposedNestedViewModel));
            this.Mapper.Add(typeof(Templatization.Property), typeof(InspectorPropertyViewModel));
        }

        /// <summary>
        /// For a Parameter sender the result depends on IsImplicit: IsImplicit true yields
        /// TypeViewModel InspectorImplicitParameterViewModel, false yields
        /// InspectorParameterViewModel, and in both cases TypeDesigned is the sender's runtime
        /// type; context and parameters are not used on this path.
        /// </summary>
        public override ViewModelInfo GetViewModelContextInfo(object sender, TemplatizationContext context, params object[] parameters)
        {
            Type typeClass = sender.GetType();
            if (typeClass.IsClassOrSubclass(typeof(Parameter)))
            {
                var casted = sender as Parameter;
                // The null check covers a failed cast, and that case also falls to the plain
                // parameter view model.
                if (casted != null && casted.IsImplicit)
                {

                    return new ViewModelInfo()
                    {
                        TypeDesigned = typeClass,
                        TypeViewModel = typeof(InspectorImplicitParameterViewModel)
                    };
                }
                else
                {
                    return new ViewModelInfo()
                    {
                        TypeDesigned = typeClass,
                        TypeViewModel = typeof(InspectorParameterViewModel)
                    };
                }

            }

            return base.GetViewModelContextInfo(sender, context, parameters);
        }
    }
}
