/*
 * Presents an application instance in the assignment editor's instance browser with its progress
 * state, assignment and candidate status as display strings and icons, and supplies contextual
 * help for it. The constructor takes the instance from the model, subscribes to its usage count
 * and reaches the owning pane's view model through the frame's content. Usage count changes
 * refresh IsAssigned, and any model property change refreshes the three progress properties. Help
 * contexts come from the selected or clicked instance's template identifier and version.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Data;
using System.Collections.ObjectModel;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.InstantiationWorkArea.InstanceBrowser;
using JaldeMex.ProcessExpert.ProjectWorkArea.Resources;
using JaldeMex.ProcessExpert.Templatization;
using TextResources = JaldeMex.ProcessExpert.CommonResources.Resources.TextResources;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor.InstanceBrowser
{
    public class LazyAssignmentInstanceViewModel : LazyInstanceViewModel, IContextualHelpProvider
    {
        private readonly InstancePaneViewModel instancePaneViewModel;
        private readonly ApplicationInstance instance;

        private Template InstanceTemplate
        {
            get { return instance.Template; }
        }

        public LazyAssignmentInstanceViewModel(BrowserLazyItemConstructionInfo lazyItemConstructionInfo)
            : base(lazyItemConstructionInfo)
        {
            instance = (ApplicationInstance)Model;
            instance.UsageCount.PropertyChanged += UsageCountPropertyChanged;
            // Assumes the frame's content is the assignment editor view model; the pane view model
            // is used for candidate lookups and the current selection.
            instancePaneViewModel = ((AssignmentEditorViewModel) Frame.Content).InstancePanelViewModel;
        }

        public Geometry ProgressIcon
        {
            get
            {
                // The state name is parsed to the enum, and the resource key is its integer value
                // written as text, not the name; a missing or non-Geometry resource yields null.
                int progressState = (int)Enum.Parse(typeof(InstanceProgressState), ((ApplicationInstance)Model).ProgressState);
                    return System.Windows.Application.Current.TryFindResource(progressState.ToString()) as Geometry;
            }
        }

        public bool IsProgressStateVisible
        {
            get
            {
                // No icon is shown for an empty state or for AllAssigned.
                if (string.IsNullOrEmpty(instance.ProgressState) || instance.ProgressState == InstanceProgressState.AllAssigned.ToString())
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        public string ProgressStateToolTip
        {
            get
            {
                // States without a dedicated message, including AllAssigned, fall through to an
                // empty tooltip.
                if (instance.ProgressState == InstanceProgressState.Created.ToString())
                {
                    return TextResources.ValidInstanceWithCreatedState;
                }
                else if (instance.ProgressState == InstanceProgressState.Edited.ToString())
                {
                    return TextResources.ValidInstanceWithEditedState;
                }
                else if (instance.ProgressState == InstanceProgressState.AssignedToOneParticipant.ToString())
                {
                    // Lite installations get their own wording for the one-participant state.
                    return BrandingResourceMapper.IsInstalledProductLite ? TextResources.ValidInstanceWithAssignedToOneParticipantStateInLite : TextResources.ValidInstanceWithAssignedToOneParticipantState; 
                }
                else if (instance.ProgressState == InstanceProgressState.AssignedToBothParticipant.ToString())
                {
                    return TextResources.ValidInstanceWithAssignedToBothParticipantState;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        private void UsageCountPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Raised whenever any property of the usage count changes, not only its value.
            RaiseViewModelPropertyChanged(() => this.IsAssigned);
        }

        protected override void CleanUpmanagedResources()
        {
            // Detached here so the usage count no longer references this view model after cleanup.
            instance.UsageCount.PropertyChanged -= UsageCountPropertyChanged;
            base.CleanUpmanagedResources();
        }

        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every model property change refreshes all three progress properties, since each is
            // computed from ProgressState on read.
            RaiseViewModelPropertyChanged(() => this.ProgressIcon);
            RaiseViewModelPropertyChanged(() => this.ProgressStateToolTip);
            RaiseViewModelPropertyChanged(() => this.IsProgressStateVisible);
            base.OnModelPropertyChanged(sender, e);
        }

        public string Candidate
        {
            get
            {
                // Three-way result: null shows the loading text, true the candidate text and false
                // the done text.
                bool? isCandidate = instancePaneViewModel.IsCandidate(instance.Key);

                return ((isCandidate.HasValue) ? ((isCandidate.Value) ? TextResources.SWCandidate : ProjectTextResources.Done) : TextResources.ActionLoadingWithEllipsis);
              
            } 
        }

        public string IsAssigned
        {
            get
            {
                // A display string rather than a flag: any usage count above zero reads as
                // assigned, so 1 and 5 both show the same text.
                return ((instance.UsageCount.Value > 0) ? ProjectTextResources.Assigned : TextResources.SWUnAssigned);
            }
        }

        /// <summary>
        /// A key press describes the pane's current selection; any other invocation describes only the item
        /// that was hovered or clicked.
        /// </summary>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // With a key press, one selected item gives help for its template, two or more give
            // the multi-selection message, and none or a null collection falls through to null.
            if (invokeContext == ContextualHelpInvokeContext.KeyEvent)
            {
                ObservableCollection<object> selectedInstances = instancePaneViewModel.SelectedInstances;
                if (selectedInstances != null)
                {
                    if (selectedInstances.Count == 1)
                    {
                        // The cast requires every selected entry to be this view model type.
                        LazyAssignmentInstanceViewModel lazyAssignmentInstanceViewModel = (LazyAssignmentInstanceViewModel)selectedInstances[0];
                        return new HelpContext(lazyAssignmentInstanceViewModel.InstanceTemplate.Identifier, true, lazyAssignmentInstanceViewModel.InstanceTemplate.Version.ToString());
                    }
                    else if (selectedInstances.Count > 1)
                    {
                        return new HelpContext(TextResources.ContextualHelpMultiSelection, TrailSeverity.Level1);
                    }
                }
            }
            else
            {
                // Items of another type fall through to null.
                LazyAssignmentInstanceViewModel lazyAssignmentInstanceVM = item.HelpItem as LazyAssignmentInstanceViewModel;
                if (lazyAssignmentInstanceVM != null)
                {
                    return new HelpContext(lazyAssignmentInstanceVM.InstanceTemplate.Identifier, true, lazyAssignmentInstanceVM.InstanceTemplate.Version.ToString());
                }
            }
            return null;
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Accepts every item and invocation context; GetHelpContext decides whether anything
            // is returned.
            return true;
        }
    }
}
