/*
 * Presents a DeferredParameter in the parameter list. Category, Type and Identifier come from the
 * parameters it references through XOrigin and Target, and Alias is the one value it stores and
 * edits itself. A DeferredExtension built for the model raises an Identifier change each time its
 * callback fires, and is disposed before the base clean-up.
 */
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using System;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class DeferredParameterChildViewModel : BaseParameterViewModel
    {
        /// <summary>
        /// Initializes a new instance of the DeferredParameterChildViewModel class.
        /// </summary>
        public DeferredParameterChildViewModel(DeferredParameter model, IViewFrame view, ParametersViewModel parametersViewModel)
            : base(model, view, parametersViewModel)
        {
            // The callback ignores its argument; any notification from the extension makes
            // bindings re-read Identifier.
            this.DeferredExtension = new DeferredExtension(model, (BaseTemplateEditorContext)Frame.ContextInfo, (social) =>
                                                                                                      {
                                                                                                          RaiseViewModelPropertyChanged("Identifier");
                                                                                                      });
        }

        public DeferredExtension DeferredExtension { get; private set; }

        /// <summary>
        /// This hides the base Model with a typed view; code holding a base reference still sees it
        /// as object.
        /// </summary>
        public new DeferredParameter Model
        {
            get
            {
                return (DeferredParameter)base.Model;
            }
        }

        /// <summary>
        /// Only the getter is overridden, so assigning Category still runs the
        /// BaseParameterViewModel setter against the origin's category.
        /// </summary>
        public override string Category
        {
            get
            {
                return Model.XOrigin.Category.Identifier;
            }
        }

        public override CanonicalType Type
        {
            get
            {
                return Model.XOrigin.Type;
            }

            // Assignments are discarded, so the Type always follows XOrigin.
            set
            {
            }
        }

        public override string Identifier
        {
            get
            {
                return Model.Target.Identifier;
            }
        }

        public override string Alias
        {
            get
            {
                return Model.Alias;
            }

            set
            {
                // The alias is written to the deferred parameter without a result callback.
                Context.UpdateElementProperty(this.Model, "Alias", value);
            }
        }

        protected override void CleanUpmanagedResources()
        {
            // The extension is disposed before the base clean-up.
            this.DeferredExtension.Dispose();

            base.CleanUpmanagedResources();
        }
    }
}
