/*
 * Turns any BaseTemplate model into a ListBaseTemplate entry for the base template list, taking
 * its owner from the construction state and its graphic design from the package's global context.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Utilities.Extensions;
using System;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    public class ListBaseTemplatesObjectProvider : ClientEssentials.UIFramework.DisposableViewModelFactoryExtension
    {
        /// <inheritdoc />
        public override object CreateViewModel(object model, IViewFrame view, object uicontext, IExtraConstructionStateInfo stateInfo)
        {
            var modelAsBaseTemplate = model as Templatization.BaseTemplate;
            // These are direct casts, so a uicontext that is not a PackageContext or a stateInfo
            // that is not a ListBaseTemplateExtraConstruction throws here; a null uicontext passes
            // and leads to null below.
            var packageContext = (Context.PackageContext)uicontext;
            var extraState = (ListBaseTemplateExtraConstruction)stateInfo;
            if (modelAsBaseTemplate == null || packageContext == null)
            {
                return null;
            }
            return new ListBaseTemplate(extraState.Owner, packageContext)
            {
                GraphicDesign = packageContext.GlobalContext.GetGraphicDesign(model)
            };
        }

        /// <inheritdoc />
        public override bool HasKnownBase(Type modelObjType)
        {
            return false;
        }

        /// <inheritdoc />
        public override bool IsSupported(Type modelObjType)
        {
            return modelObjType.IsClassOrSubclass(typeof(Templatization.BaseTemplate));
        }
    }
}
