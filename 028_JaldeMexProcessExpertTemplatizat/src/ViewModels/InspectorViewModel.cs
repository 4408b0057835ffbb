/*
 * Shows the inspector pane for the selected entity. Assigning Model queues a lookup at Background
 * dispatcher priority among the providers registered for the frame content's type, and the
 * InspectorItemViewModel it yields becomes Owner. Only one lookup is queued at a time, and it
 * reads Model when it runs, so quick successive selections collapse into one update. Each new
 * Owner replaces and disposes the previous one. Clearing Model or switching to multi-selection
 * disposes it at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.Utilities.Comparers;
using JaldeMex.ProcessExpert.Utilities.Extensions;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using Application = System.Windows.Application;
    public class InspectorViewModel : ToolEditorViewModel, IContextualHelpProvider
    {
        /// <summary>
        /// This context key is passed to GetProviders to pick the inspector's providers.
        /// </summary>
        public const string InspectorExtensionEditorObjectContext = "inspector.extension.templatization.object";
        private Entity model;
        private bool updatingModel;
        private bool editorWithMultiSelection;
        private InspectorItemViewModel owner;

        public Entity Model
        {
            get
            {
                return model;
            }

            set
            {
                // Assigning the current entity again queues no update.
                if (model == value)
                {
                    return;
                }

                this.model = null;
                this.model = value;
                // A null model disposes the Owner at once, without queuing an update or raising a
                // Model change.
                if (this.model == null)
                {
                    CleanOldOwner();
                    return;
                }

                UpdateOwner();
                // The Model change is raised at once, while the Owner update is still pending on
                // the dispatcher.
                RaiseViewModelPropertyChanged("Model");
            }
        }

        [RaisePropertyChanged]
        public InspectorItemViewModel Owner
        {
            get
            {
                return owner;
            }

            set
            {
                if (owner != value)
                {
                    owner = value;
                    RaiseViewModelPropertyChanged("Owner");
                }
            }
        }

        public bool AllowEditCommands
        {
            get;
            set;
        }

        public bool EditorWithMultiSelection
        {
            get
            {
                return editorWithMultiSelection;
            }

            set
            {
                if (this.editorWithMultiSelection == value)
                {
                    return;
                }

                this.editorWithMultiSelection = value;
                RaiseViewModelPropertyChanged("EditorWithMultiSelection");

                // Turning on multi-selection clears Model, which disposes the current Owner.
                if (value)
                {
                    this.Model = null;
                }
            }
        }

        public List<IViewModelProvider> Providers
        {
            get;
            private set;
        }

        public InspectorViewModel(IViewFrame viewFrame)
            : base(viewFrame)
        {
            AllowClose = true;
            Providers = new List<IViewModelProvider>();
            // Providers are chosen by the runtime type of the frame content.
            Providers.AddRange(Context.GetProviders(Frame.Content.GetType(), InspectorExtensionEditorObjectContext));
        }

        private void UpdateOwner()
        {
            // An update is already queued and will read the latest Model when it runs.
            if (updatingModel)
            {
                return;
            }

            updatingModel = true;

            // In order to wait for the DataContext to change whenever Element selected from Ge in CE, Background Dispatcher Priority is used.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)UpdateOwnerProcess);
        }

        private void UpdateOwnerProcess()
        {
            // The flag is reset first, so a Model assigned during this call can queue a new
            // update.
            updatingModel = false;
            if (Model != null)
            {
                EditorWithMultiSelection = false;
            }

            // The lookup uses Model as it is when the queued call runs, not when it was scheduled.
            InspectorItemViewModel inspectorItemViewModel = Model == null ? null : GetViewModelProvided(Providers, Context, Model);

            // The old Owner is disposed even when no new view model is found.
            CleanOldOwner();
            if (inspectorItemViewModel == null)
            {
                return;
            }

            Owner = inspectorItemViewModel;

            // UpdateObject runs only when edit commands are allowed; OnEditorModeChange repeats it
            // on mode changes.
            if (AllowEditCommands)
            {
                Owner.UpdateObject();
            }
        }

        private void CleanOldOwner()
        {
            if (Owner == null)
            {
                return;
            }

            Owner.Dispose();
            Owner = null;
        }

        public override void OnEditorModeChange()
        {
            if (Owner != null && AllowEditCommands)
            {
                Owner.UpdateObject();
            }
        }

        public override void OnEditorClose()
        {
            Model = null;
        }

        /// <summary>
        /// The providers that accept the model are visited in list order. The first whose
        /// TypeViewModel equals the model's runtime type is used at once. Otherwise, the
        /// TypeDesigned of candidates whose view model is an InspectorItemViewModel are sorted with
        /// TypeComparer, and the first candidate designed for the leading type is created, with the
        /// model and context as constructor arguments.
        /// </summary>
        private static InspectorItemViewModel GetViewModelProvided(IEnumerable<IViewModelProvider> providers, TemplatizationContext context, object model)
        {
            var candidates = new List<ViewModelInfo>();
            Type modelType = model.GetType();

            foreach (var viewModelInfo in providers.Where(provider => provider.CanProvideViewModel(model, context)).Select(provider => provider.GetViewModelContextInfo(model, context)))
            {
                if (viewModelInfo.TypeViewModel == modelType)
                {
                    return (InspectorItemViewModel)Activator.CreateInstance(viewModelInfo.TypeViewModel, model, context);
                }

                candidates.Add(viewModelInfo);
            }

            if (!candidates.Any())
            {
                return null;
            }

            var types = candidates.Where(i => i.TypeViewModel.IsClassOrSubclass(typeof(InspectorItemViewModel))).Select(o => o.TypeDesigned).ToList();
            types.Sort(TypeComparer.Instance);

            // This searches all candidates, not only the filtered ones, for the first with the
            // leading designed type.
            var viewModelInfoProvider = candidates.FirstOrDefault(o => o.TypeDesigned == types[0]);
            if (viewModelInfoProvider != null)
            {
                return (InspectorItemViewModel)Activator.CreateInstance(viewModelInfoProvider.TypeViewModel, model, context);
            }

            return null;
        }

        protected override void CleanUpmanagedResources()
        {
            // Each provider is disposed before the list is cleared and released.
            foreach (var provider in Providers)
            {
                provider.Dispose();
            }

            Providers.Clear();
            Providers = null;

            if (Owner != null)
            {
                Owner.Dispose();
                Owner = null;
            }

            base.CleanUpmanagedResources();
        }
        
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // The help key depends on the editor type: facet editor, interface editor, or else the
            // default properties pane.
            if (Context.Editor is FacetEditorViewModel)
            {
                return new HelpContext("GT.FE.PropertiesPane");
            }

            if (Context.Editor is InterfaceEditorViewModel)
            {
                return new HelpContext("GT.InterfaceEditor");
            }

            return new HelpContext("GT.CE.PropertiesPane");
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // This handles help only when the request carries no specific help item.
            return item.HelpItem == null;
        }
    }
}
