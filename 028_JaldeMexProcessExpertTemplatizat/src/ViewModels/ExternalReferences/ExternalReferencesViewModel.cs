/*
 * A navigation pane listing external systems for each BaseTemplate. InitializeNavigation asks for
 * the template's system names; SystemResult turns each name into a system node via
 * CreateViewModel, stores the nodes in Navigation under that template, and shows them only if it
 * is still the current one. ExternalReferenceMessage notifications rerun that loading for
 * templates already in Navigation. CreateViewModel is also used by each system node to turn
 * reference entities into items through the context's creator extensions.
 */
using JaldeMex.ProcessExpert.Templatization.Queries;
using Ionic.Zip;
using JaldeMex.ProcessExpert.Collections;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Common.Services;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Containers;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.ApplicationDataIO;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.ClientOnly;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.TreeViewModelCreators;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.ExternalReferences
{
    public class ExternalReferencesViewModel : NavigationViewModel<ExternalReferencesSystemViewModel>, IContextualHelpProvider
    {
        public ExternalReferencesViewModel(BaseTemplate owner, IViewFrame viewFrame)
            : base(owner, viewFrame)
        {
            ToolName = Strings.ExternalReferences;

            // Registers this instance with the notification publisher so that Notify receives
            // ExternalReferenceMessage items.
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Subscribe<ExternalReferenceMessage>(this);
        }

        /// <summary>
        /// e[0] is the template passed as the extra argument in InitializeNavigation. Names whose
        /// creator gives no system node, or a node of another type, are skipped. If the user has
        /// moved to another template, the list is stored in Navigation but neither displayed nor
        /// clears the busy flag.
        /// </summary>
        private void SystemResult(IList<string> result, params object[] e)
        {
            var order = (BaseTemplate) e[0];
            var systems = new ObservableCollection<ExternalReferencesSystemViewModel>();
            foreach (var system in result)
            {
                // The system argument is null, because a system node is built before any system
                // exists to host it.
                var viewModel=CreateViewModel(new SystemItem(system), null, Context ) as ExternalReferencesSystemViewModel;
                if (viewModel == null) continue;
                viewModel.Template = order;
                systems.Add(viewModel);
            }
            Helper.UpdateValue(Navigation, order, systems);
            UpdateNavigationCommands();
            if (Current.Equals(order))
            {
                IsToolBusy = false;
                Collection = systems;
            }
        }
        /// <summary>
        /// Asks every creator provider in the context's extensions that accepts the model. The
        /// first creator whose KnownType equals the model's exact type wins at once. Otherwise the
        /// other creators' types are sorted with TypeComparer and the first creator with the first
        /// sorted type is used. Example: a model of type C with creators for A and B has no exact
        /// match, so A and B are sorted and the creator for whichever comes first builds the item.
        /// With no accepting provider the result is null.
        /// </summary>
        public static ExternalReferencesItemViewModel CreateViewModel(Entity model, ExternalReferencesSystemViewModel system, TemplatizationContext context)
        {
            var modelType = model.GetType();
            List<ExternalReferenceCreator> defaultViewModelCreators = new List<ExternalReferenceCreator>();
            foreach (ExternalReferenceCreator creator in context.Extensions.OfType<IExternalReferenceCreatorProvider>().ToList().Where(provider => provider.CanProvideViewModelCreator(model, system)).Select(provider => provider.GetViewModelCreatorInfo(model, system)))
            {
                if (creator.KnownType == modelType)
                {
                    return creator.CreateItemViewModel(model, context.ViewFrame, system);
                }
                defaultViewModelCreators.Add(creator);
            }
            if (!defaultViewModelCreators.Any()) return null;

            List<Type> defaultViewModelCreatorTypes = defaultViewModelCreators.Select(o => o.KnownType).ToList();
            defaultViewModelCreatorTypes.Sort(Utilities.Comparers.TypeComparer.Instance);
            ExternalReferenceCreator creatorToUse = defaultViewModelCreators.FirstOrDefault(o => o.KnownType == defaultViewModelCreatorTypes[0]);
            return creatorToUse == null ? null : //Creates the View Model of a Generic ExternalReferenceProxy
                creatorToUse.CreateItemViewModel(model, context.ViewFrame, system);

        }

        protected override  void InitializeNavigation(BaseTemplate sender)
        {
                // The template is passed as the extra argument so that SystemResult can tell which
                // template the reply belongs to.
                Context.Query<IList<string>>(new GetExternalReferencesSystems { Target = sender },
                SystemResult, sender);
        }

        public override void Notify(FoundationEssentials.ClientNotification.NotificationItemBase message)
        {
            // Other notification types are ignored.
            var arg = message as ExternalReferenceMessage;
            if (arg == null) return;
            // Looks up the template in the client object cache by the message's key under
            // "Global"; a template that is not cached or never navigated to is not reloaded.
            var template = (BaseTemplate)ClientContext.Instance.Host.CommunicationObject.ObjectStore.GetCachedObject(
                new FoundationEssentials.ObjUid("Global", typeof(BaseTemplate), arg.TemplateKey), Guid.Empty);
            if (template != null && Navigation.ContainsKey(template))
            {
                InitializeNavigation(template); //The navigation of the Ordered Template changes after the Order.
            }

        }

        #region IContextualHelpProvider

        /// <summary>
        /// The same key choice as the item view model: composite editor first, then facet editor,
        /// otherwise the general pane key.
        /// </summary>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            var source = item.Source as System.Windows.FrameworkElement;
            if (source != null)
            {
                if (source.DataContext is CompositeEditorViewModel)
                {
                    return new HelpContext("GT.CE.ExternalReferencesPane");
                }
                if (source.DataContext is FacetEditorViewModel)
                {
                    return new HelpContext("GT.FE.ExternalReferencesPane");
                }
            }
            return new HelpContext("GT.ExternalReferencesPane");
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // A Source that is not a FrameworkElement is handled, as GetHelpContext allows it.
            var source = item.Source as System.Windows.FrameworkElement;
            // Example: Source null with no HelpItem returns true; an element whose DataContext is
            // a view frame, or any request with a HelpItem, returns false.
            return item.HelpItem == null && !(source != null && source.DataContext is IViewFrame);
        }
        #endregion
    }
}
