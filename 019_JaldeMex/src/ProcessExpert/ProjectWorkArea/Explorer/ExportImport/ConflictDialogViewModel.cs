/*
 * Wraps a set of project conflicts for an import conflict dialog, turning each ProjectConflict
 * into a ConflictItemViewModel in the order the sequence yields them. The OK command only raises
 * the ExecuteImportCommand flag, so whoever shows the dialog reads that flag to learn whether OK
 * was pressed. Contextual help always resolves to one fixed help key.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Utilities.MVVM;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer.ExportImport
{
    public class ConflictDialogViewModel: IContextualHelpProvider
    {
       public ObservableCollection<ConflictItemViewModel> ConflictItems { get; private set; }
        public RelayCommand OkCommand { get; set; }
        public bool ExecuteImportCommand { get; set; }
        public ConflictDialogViewModel(IEnumerable<ProjectConflict> conflicts)
        {
            ConflictItems = new ObservableCollection<ConflictItemViewModel>();
            OkCommand = new RelayCommand(ExecuteOkCommand); 
            InitializeObject(conflicts);
        }
        private void InitializeObject(IEnumerable<ProjectConflict> conflictItems)
        {
            foreach (ProjectConflict conflict in conflictItems)
            {
                ConflictItems.Add(new ConflictItemViewModel(conflict));
            }
        }
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("PE.SystemRootImportControlDialog", false); 
        }
        /// <summary>
        /// Claims every help request, whatever item or context is passed.
        /// </summary>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true; 
        }
        private void ExecuteOkCommand()
        {
            ExecuteImportCommand = true; 
        }

    }
}
