/*
 * Runs the templatizer inside the Genie facet wizard. When the include root folder arrives, a
 * wizard adapter is built over a copy of the folder's contents. Each generated node triggers an
 * asynchronous catalog query, and the completed queries are counted against the content count so
 * that loading stops when the last one finishes. While loading, the wizard page cannot browse
 * files or go back. When loading stops, those are re-enabled, and Next is enabled once the first
 * Genie composite has facets.
 */
using System.Linq;

using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views.Templatizer;

using JaldeMex.ProcessExpert.Vjc.Templatization.Queries;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Resources.Base;

using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Source.ViewModels;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Wizard;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components;
using JaldeMex.ProcessExpert.Utilities.WPF;
using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Components;
using JaldeMex.ProcessExpert.Vjc.Templatization;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using System.IO;
using System.Windows.Controls;
using System.Windows;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Vjc.Templatization.Queries;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Vjc.Templatization.Queries;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Resources.Views.Templatizer;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Branding;
using System.Windows;
using JaldeMex.ProcessExpert.Vjc.Templatization.DataContracts;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.ViewModels
{
    using Application = System.Windows.Application;

    public class WizardGenieTemplatizerViewModel : TemplatizerViewModel
    {
        private TemplatizationContext context;
        /// <summary>
        /// Number of contents in the current root folder, set before the adapter is built.
        /// </summary>
        private int countentCount;
        /// <summary>
        /// Number of catalog callbacks completed for the current adapter; it is reset each time a
        /// root result arrives.
        /// </summary>
        private int contentLoadedCount;
        private string selectedFileName;
        private string selectedSafeFileName;
        private GenieFacetWizardPageViewModel genieFacetWizardPageViewModel;
        /// <summary>
        /// Records whether no adapter existed when the latest root result was applied.
        /// </summary>
        private bool isFirstTimeLoad;
        public WizardGenieTemplatizerViewModel(GenieFacetWizardPageViewModel genieFacetWizardPageViewModel, TemplatizationContext context, 
            string selectedFileName, string selectedSafeFileName, JaldeMex.ProcessExpert.ClientEssentials.UIFramework.IViewFrame frame) : base(frame, context)
        {
            this.genieFacetWizardPageViewModel = genieFacetWizardPageViewModel;
            this.context = context;
            this.selectedFileName = selectedFileName;
            this.selectedSafeFileName = selectedSafeFileName;
        }

        /// <summary>
        /// The base loading state is set first, then the wizard page's file browsing and Previous
        /// button are disabled.
        /// </summary>
        public override void StartLoading()
        {
            base.StartLoading();
            genieFacetWizardPageViewModel.EnableBrowseFile = false;
            genieFacetWizardPageViewModel.EnablePrev = false;
        }

        /// <summary>
        /// Browse and Previous are always re-enabled. Next is only ever set to true here, and only
        /// when the composites view model exists, has composites, and the first composite has
        /// facets; otherwise EnableNext keeps its current value.
        /// </summary>
        public override void StopLoading()
        {
            base.StopLoading();
            genieFacetWizardPageViewModel.EnableBrowseFile = true;
            genieFacetWizardPageViewModel.EnablePrev = true;
            if (genieFacetWizardPageViewModel.GenieCompositesCollectionViewModel != null &&
                genieFacetWizardPageViewModel.GenieCompositesCollectionViewModel.GenieComposites.Any() &&
                genieFacetWizardPageViewModel.GenieCompositesCollectionViewModel.GenieComposites.FirstOrDefault().GenieFacetsCollection.Any())
            {
                genieFacetWizardPageViewModel.EnableNext = true;
            }
        }

        /// <summary>
        /// Receives each view model the adapter generates; only TemplatizerNodeViewModel senders
        /// start a catalog query. Example: with 3 contents, the count is 3, and the callbacks raise
        /// contentLoadedCount to 1, 2 and 3, so StopLoading runs only on the third. The non-zero
        /// test stops an empty folder from matching a count of zero.
        /// </summary>
        protected override void CollectionViewModelGenerated(ObservableViewModelBase sender, ViewModelGeneratedEventArgs e)
        {
            TemplatizerNodeViewModel nodeViewModel = sender as TemplatizerNodeViewModel;
            if (nodeViewModel != null)
            {
                StartLoading();
                LoadingInformation = VjcTemplatizationTexts.LoadingCatalog;
                // The node's model is passed as Content, and the callback loads the returned
                // catalog stream into that node.
                context.Query<Stream>(new GetIncludeCatalog() { Content = nodeViewModel.Model as ProcessExpert.Repository.Content }, (stream, arguments) =>
                {
                    this.OnLoadCatalog(stream, nodeViewModel, this.context);
                    contentLoadedCount++;
                    if (countentCount != 0 && countentCount == contentLoadedCount)
                    {
                        StopLoading();
                    }
                });
            }
        }

        /// <summary>
        /// IsLoading is cleared first, and results that are not a Folder are ignored. The content
        /// count is stored before the adapter is created on the application dispatcher. Inside the
        /// dispatcher, the loaded counter is reset before the adapter's generation can start new
        /// catalog queries. The adapter observes a new ObservableCollection copied from the folder
        /// contents.
        /// </summary>
        public override void GetIncludeRootResult(CommandInvocation invocation, object[] arg)
        {
            IsLoading = false;
            ResultObject<Folder> folder = invocation.Result as ResultObject<Folder>;
            if (folder != null)
            {
                FolderContents = folder.Result;
                countentCount = FolderContents.Contents.Count;
                DispatchHelper.MarshalIfNeeded(Application.Current.Dispatcher, () =>
                {
                    isFirstTimeLoad = Adapter == null;
                    contentLoadedCount = 0;
                    Adapter = new WizardTemplatizerCollectionAdapter(Frame, new System.Collections.ObjectModel.ObservableCollection<Content>(FolderContents.Contents), GetViewModelArguments, CollectionViewModelGenerated, context);

                }, false);
            }
        }
    }
}
