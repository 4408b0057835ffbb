/*
 * Builds outline entries for graph elements: CreateViewModel wraps a GraphElementViewModel in a
 * DocumentOutlineChildViewModel, and IsSupported accepts model types derived from GraphObject.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;
using JaldeMex.ProcessExpert.Utilities.Extensions;
using System;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    public class DocumentOutlineProvider : DisposableViewModelFactoryExtension
    {
        public override object CreateViewModel(object model, IViewFrame view, object uicontext, IExtraConstructionStateInfo stateInfo)
        {
            var modelToUse = model as GraphElementViewModel;

            if (modelToUse != null)
            {
                // The wrapper gets the element, its Frame, and whether the element is an
                // IDeferredViewModel; any model that is not a GraphElementViewModel gives null.
                return new DocumentOutlineChildViewModel(modelToUse, modelToUse.Frame, modelToUse is IDeferredViewModel);
            }
            return null;
        }

        public override bool HasKnownBase(Type modelObjType)
        {
            return false;
        }

        public override bool IsSupported(Type modelObjType)
        {
            // IsSubclassOf is strict, so GraphObject itself is rejected and only derived types
            // pass.
            return modelObjType.IsSubclassOf(typeof(GraphObject));
        }
    }
}
