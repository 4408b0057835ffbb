using System.Linq.Expressions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Import
{
    /// <summary>
    /// One clashing instance in the import dialog, holding the user's chosen action.
    /// </summary>
    public class ConflictItemViewModel : ObservableViewModelBase
    {
        private bool enableUpdate;
        private ConflictItemAction conflict;

        /// <summary>
        /// Text form of Conflict. It changes no notification by itself; views read it only after a
        /// Conflict change is raised.
        /// </summary>
        public string SelectedAction { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the conflicting instance may be updated.
        /// </summary>
        /// <value><c>true</c> if update is allowed; otherwise, <c>false</c>.</value>
        public bool EnableUpdate
        {
            get { return this.enableUpdate; }
            set
            {
                if (this.enableUpdate != value)
                {
                    this.enableUpdate = value;
                    this.RaiseViewModelPropertyChanged((Expression<System.Func<bool>>)(() => this.EnableUpdate));
                }
            }
        }

        /// <summary>
        /// Gets or sets the old name of the current instance
        /// </summary>
        public string OldInstanceName { get; set; }

        /// <summary>
        /// Gets or sets the new name of the current instance
        /// </summary>
        public string NewInstanceName { get; set; }

        /// <summary>
        /// Gets or sets the old identifier of the current instance
        /// </summary>
        public string OldInstanceIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the new identifier of the current instance
        /// </summary>
        public string NewInstanceIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the template of the current instance
        /// </summary>
        public string Template { get; set; }

        public ConflictItemAction Conflict
        {
            get { return conflict; }
            set
            {
                conflict = value;
                // Runs before notifying, so listeners see a SelectedAction that matches the new
                // Conflict.
                SetAction();
                
                this.RaiseViewModelPropertyChanged((Expression<System.Func<ConflictItemAction>>)(() => this.Conflict));
            }
        }

        private void SetAction()
        {
            switch (conflict)
            {
                case ConflictItemAction.Skip:
                    SelectedAction = "Skip";
                    break;
                case ConflictItemAction.Create:
                    SelectedAction = "Create";
                    break;
                case ConflictItemAction.Update:
                    // Update is recorded only when EnableUpdate is set; otherwise SelectedAction
                    // keeps its previous text while Conflict still says Update.
                    if (EnableUpdate)
                    {
                        SelectedAction = "Update";
                    }
                    break;
            }
        }
    }
}
