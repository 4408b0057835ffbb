/*
 * Shows one page template conflict as the existing template's identifier and description beside
 * the imported one, along with the chosen action. Setting Conflict stores the value and updates
 * the SelectedAction text through SetAction. It then raises a change notification. The constructor
 * copies the four texts from the conflict and starts the item as Skip.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Project;

namespace JaldeMex.ProcessExpert.Vjc.Client
{
    public class PageTemplateItemConflictViewModel : ObservableViewModelBase
    {
        private ConflictItemAction conflict;

        public PageTemplateItemConflictViewModel(PageTemplateConflict conflict)
        {
            this.PageTemplateIdentifier = conflict.Identifier;
            this.PageTemplateDescription = conflict.Description;
            this.ImportPageTemplateIdentifier = conflict.ImportIdentifier;
            this.ImportPageTemplateDescription = conflict.ImportDescription;
            // Going through the property rather than the field also sets SelectedAction to "Skip".
            this.Conflict = ConflictItemAction.Skip;
        }

        public string PageTemplateIdentifier { get; set; }

        public string PageTemplateDescription { get; set; }

        public string ImportPageTemplateIdentifier { get; set; }

        public string ImportPageTemplateDescription { get; set; }

        /// <summary>
        /// This is a plain auto property, so assigning it raises no change notification of its own.
        /// </summary>
        public string SelectedAction { get; set; }

        public ConflictItemAction Conflict
        {
            get
            {
                return this.conflict;
            }

            set
            {
                // There is no equality check, so assigning the same action still runs SetAction
                // and notifies.
                this.conflict = value;
                this.SetAction();
                this.RaiseViewModelPropertyChanged(() => this.Conflict);
            }
        }

        private void SetAction()
        {
            switch (this.conflict)
            {
                case ConflictItemAction.Skip:
                    this.SelectedAction = "Skip";
                    break;
                case ConflictItemAction.Create:
                    this.SelectedAction = "Create";
                    break;
                // Any value other than Skip or Create leaves SelectedAction at its previous text.
                default:
                    break;
            }
        }
    }
}
