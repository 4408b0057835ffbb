/*
 * Builds view models for the assignment editor when the framework hands this factory extension a
 * model. A lazy item-with-system context is checked first and yields folder or instance items.
 * Lazy instance-browser construction info is checked next. Otherwise the model's exact runtime
 * type is looked up in a table that holds only InstanceFacet.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor.InstanceBrowser;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using JaldeMex.ProcessExpert.InstantiationWorkArea.InstanceBrowser;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor
{
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "file will be initialized "
                                                                                                             + "using MEF")]
    public class AssignmentEditorViewModelFactoryExtension : DisposableViewModelFactoryExtension
    {
        /// <summary>
        /// The table is keyed by exact runtime type, so a subclass is not found. The delegate casts
        /// the state info to ProjectItemsConstructionInfo to reach the project information.
        /// </summary>
        private readonly Dictionary<Type, GetViewModel> knownTypes = new Dictionary<Type, GetViewModel>
            {
                {
                    typeof (Application.InstanceFacet), (model, view, context, info) =>
                        {
                            return new InstanceFacetViewModel((Application.InstanceFacet)model, ((ProjectItemsConstructionInfo)info).ProjectInformation,
                                                              view, true);
                        }
                    }
            };

        public override object CreateViewModel(object model, IViewFrame view, object uicontext, IExtraConstructionStateInfo stateInfo)
        {
            // ItemWithSystemViewModelContext - in case instance browser
            var context = uicontext as LazyItemWithSystemViewModelContext;
            if (context != null)
            {
                // Folders become item view models, flagged when the model is the application root.
                // Any other model becomes an instance view model.
                return model is Folder
                           ? new ItemViewModel(model is Application.ApplicationRoot, context)
                           : (object)new InstanceViewModel(context);
            }

            var constructionInfo = stateInfo as InstanceBrowserLazyItemConstructionInfo;
            if (constructionInfo != null)
            {
                // Non-instance models go to the browser's shared lazy factory, while instances get
                // the assignment-specific lazy view model.
                if (!(model is Instance))
                {
                    return BrowserViewModel.CreateLazyViewModel(model, constructionInfo);
                }
                return new LazyAssignmentInstanceViewModel(constructionInfo);
            }

            // A type missing from the table throws KeyNotFoundException. State info of another
            // type throws InvalidCastException.
            return knownTypes[model.GetType()](model, view, uicontext, (ViewModelExtraConstructionStateInfo)stateInfo);
        }

        public override bool HasKnownBase(Type modelObjType)
        {
            return false;
        }
        
        public override bool IsSupported(Type modelObjType)
        {
            // Only the exact ApplicationInstance and InstanceFacet types are claimed.
            return modelObjType == typeof(Application.ApplicationInstance) || modelObjType == typeof(Application.InstanceFacet);
        }
    }
}
