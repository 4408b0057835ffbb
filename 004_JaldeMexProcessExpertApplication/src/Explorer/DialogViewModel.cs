/*
 * Builds the rows of an import result dialog. The constructor turns the folder, instance and link
 * counts of an ImportResult into three ImportSummaryViewModel rows, each labelled with a text
 * resource, and exposes them through Summaries.
 */
using System.Collections.ObjectModel;
using System.Windows;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Instantiation.Transient;


namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer
{
    public class DialogViewModel
    {
        public ObservableCollection<ImportSummaryViewModel> Summaries 
        { 
            get; 
            private set; 
        }

        public DialogViewModel(ImportResult importResult)
        {
            // Fill the summaries with the result of the import
            Summaries = new ObservableCollection<ImportSummaryViewModel>();

            // Rows are added in a fixed order (folders, then instances, then links), so a view
            // bound to Summaries lists them in that order.
            ImportSummaryViewModel folderSummaryVM = new ImportSummaryViewModel(importResult.FoldersSummaryInfo, TextResources.SWFolder);
            Summaries.Add(folderSummaryVM);

            ImportSummaryViewModel instancesSummaryVM = new ImportSummaryViewModel(importResult.InstancesSummaryInfo, TextResources.SWInstance);
            Summaries.Add(instancesSummaryVM);

            ImportSummaryViewModel linksSummaryVM = new ImportSummaryViewModel(importResult.LinksSummaryInfo, TextResources.SWLink);
            Summaries.Add(linksSummaryVM);
        
        }
    }
}
