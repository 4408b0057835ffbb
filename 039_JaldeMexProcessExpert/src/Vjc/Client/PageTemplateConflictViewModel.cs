/*
 * Backs a dialog that lists page template conflicts and lets the user pick, for each one, whether
 * to skip or create the imported template. The constructor wraps each conflict in an item view
 * model, and each item starts as Skip. The Create All and Skip All commands set the action on
 * every item. The OK command only sets Confirmation to true, so the caller reads that flag
 * together with each item's Conflict.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Utilities.MVVM;

namespace JaldeMex.ProcessExpert.Vjc.Client
{
    
    public class PageTemplateConflictViewModel : FeedbackRequestHandlerDialog, IContextualHelpProvider
    {
        /// <summary>
        /// Stays false until OK is run, and no code in this class sets it back.
        /// </summary>
        private bool confirmation = false;

        public ObservableCollection<PageTemplateItemConflictViewModel> ConflictItems { get; private set; }

        public RelayCommand OkCommand { get; set; }

        public RelayCommand SkipAllCommand { get; set; }

        public RelayCommand CreateAllCommand { get; set; }
       
        public bool Confirmation
        {
            get
            {
                return this.confirmation;
            }

            set
            {
                // Notification is raised only on a real change, so a second OK does not raise it
                // again.
                if (this.confirmation != value)
                {
                    this.confirmation = value;
                    this.RaiseViewModelPropertyChanged(() => this.Confirmation);
                }
            }
        }

        public PageTemplateConflictViewModel(FeedbackRequestContext feedbackRequestContext, IEnumerable<PageTemplateConflict> conflicts)
            : base(feedbackRequestContext)
        {
            // The collection has to exist before InitializeObject adds to it, so this order is
            // needed.
            this.ConflictItems = new ObservableCollection<PageTemplateItemConflictViewModel>();
            this.OkCommand = new RelayCommand(this.ExecuteOkCommand);
            this.SkipAllCommand = new RelayCommand(this.SkipAllClicked);
            this.CreateAllCommand = new RelayCommand(this.CreateAllClicked);
            // A null conflicts sequence makes the foreach in InitializeObject throw
            // NullReferenceException, and an empty one gives an empty list.
            this.InitializeObject(conflicts);
        }

        private void InitializeObject(IEnumerable<PageTemplateConflict> conflictItems)
        {
            foreach (var item in conflictItems)
            {
                this.ConflictItems.Add(new PageTemplateItemConflictViewModel(item));
            }
        }

        /// <summary>
        /// Method to define Ok action
        /// </summary>
        private void ExecuteOkCommand()
        {
            Confirmation = true;
        }

        /// <summary>
        /// The item setter always notifies, so each row refreshes even if it was already Create.
        /// </summary>
        private void CreateAllClicked()
        {
            foreach (var item in this.ConflictItems)
            {
                item.Conflict = ConflictItemAction.Create;
            }
        }

        private void SkipAllClicked()
        {
            foreach (var item in this.ConflictItems)
            {
                item.Conflict = ConflictItemAction.Skip;
            }
        }

        /// <summary>
        /// Gets the contextual help context.
        /// </summary>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // This returns the same help key whatever the item or context.
            return new HelpContext("PE.SystemRootImportControlDialog");
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }
    }
}
