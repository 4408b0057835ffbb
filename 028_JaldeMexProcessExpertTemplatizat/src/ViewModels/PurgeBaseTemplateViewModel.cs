namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using System.Linq;

    /// <summary>
    /// BaseTemplate View Model Class
    /// </summary>
    public class PurgeBaseTemplateViewModel : CatalogBaseTemplateViewModel
    {
        /// <summary>
        /// The can purge field.
        /// </summary>
        private bool canPurge = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="PurgeBaseTemplateViewModel" /> class.
        /// </summary>
        /// <param name="export">The export.</param>
        public PurgeBaseTemplateViewModel(CatalogViewModel export)
            : base(export)
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether [can purge].
        /// </summary>
        /// <value><c>true</c> if [can purge]; otherwise, <c>false</c>.</value>
        protected bool CanPurge
        {
            get
            {
                return this.canPurge;
            }

            set
            {
                // The early return stops a new IsEnabled notification when the value has not
                // changed.
                if (this.canPurge == value)
                {
                    return;
                }

                this.canPurge = value;
                // References take their IsEnabled from this template, so each reference must be
                // notified along with the template itself.
                this.RaiseViewModelPropertyChanged("IsEnabled");
                foreach (var item in this.References)
                {
                    item.RaiseViewModelPropertyChanged("IsEnabled");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is enabled.
        /// </summary>
        /// <value><c>true</c> if this instance is enabled; otherwise, <c>false</c>.</value>
        public override bool IsEnabled
        {
            get
            {
                return this.CanPurge;
            }
        }

        /// <summary>
        /// Adds the hook.
        /// </summary>
        /// <param name="hook">The hook.</param>
        internal override void AddHook(CatalogBaseTemplateViewModel hook)
        {
            // Each hook is added once, so UpdatePurgeState runs once per hook for each change.
            if (this.Hooks.Contains(hook))
            {
                return;
            }

            this.Hooks.Add(hook);
        }

        /// <summary>
        /// Deletes the hook.
        /// </summary>
        /// <param name="hook">The hook.</param>
        internal override void DeleteHook(CatalogBaseTemplateViewModel hook)
        {
            /*
             * Do not delete hooks. The hooks are needed to update the purge state of dependent templates.
             */
        }

        /// <summary>
        /// Updates the purge state.
        /// </summary>
        internal void UpdatePurgeState()
        {
            // A template can be purged only when all of its dependencies are checked. With no
            // dependencies, All returns true, so the template can be purged.
            this.CanPurge = this.Dependencies.All(d => d.IsChecked);
            if (!this.CanPurge)
            {
                // When a template loses its purgeable state it is unchecked. This can call
                // OnCheckChange on it in turn and pass the change on to its own hooks.
                this.CheckByUser(false);
            }
        }

        /// <summary>
        /// Called when some reference is checked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        protected override void OnCheckChange(CatalogReferenceViewModel sender)
        {
            // The base handling runs first, so this template's own check state is settled before
            // the hooks re-evaluate against it.
            base.OnCheckChange(sender);
            foreach (var hook in this.Hooks.OfType<PurgeBaseTemplateViewModel>())
            {
                hook.UpdatePurgeState();
            }
        }
    }
}
