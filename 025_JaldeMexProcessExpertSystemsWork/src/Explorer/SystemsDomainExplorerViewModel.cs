/*
 * Base for explorer frames that show one PeSystem; derived classes supply HeaderText and the
 * DomainRoot view model. The title and title bar text are built from the system's identifier and
 * HeaderText in InitializeComponents. A PropertyChanged handler keeps them in step with later
 * Identifier changes; it is attached in the constructor and detached in CleanUpmanagedResources.
 * The frame's extensions are the base ones plus the host's templatization extensions for graphic
 * design frames.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Interfaces;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Systems;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer
{
    public abstract class SystemsDomainExplorerViewModel : BaseExplorerViewModel
    {
        public PeSystem Model { get; private set; }

        public abstract string HeaderText { get; }
        public abstract ISystemsDomainRootViewModel DomainRoot { get; }

        protected SystemsDomainExplorerViewModel(PeSystem model)
            : base()
        {
            Model = model;
            Model.PropertyChanged += OnModelsPropertyChanged;
        }

        /// <summary>
        /// Provides Extensions for base explorer view model
        /// </summary>
        /// <returns> returns the Extensions</returns>
        public override IEnumerable<IClientExtension> Extensions()
        {
            List<IClientExtension> lstext = new List<IClientExtension>();
            lstext.AddRange(base.Extensions());
            // Picks host extensions whose stage is "Templatization" and whose frame content type
            // is GraphicDesign, and appends them after the base list.
            IEnumerable<IClientExtension> templatizationFrameExtensions = ClientContext.Instance.Host.AppExtension.GetExtensions(
               e => e.Stage == "Templatization" && e.FrameContentType == typeof(JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design.GraphicDesign));
            lstext.AddRange(templatizationFrameExtensions);

            return lstext;
        }

        #region Initialization

        #region IComponentInitialization Members

        public override void InitializeComponents()
        {
            base.InitializeComponents();
            this.Title = Model.Identifier;
            this.TitleBarText = string.Format(CultureInfo.CurrentCulture, TextResources.DetailInformation, Model.Identifier, HeaderText);
        }

        #endregion IComponentInitialization Members

        #endregion Initialization

        #region Event handling

        /// <summary>
        /// Called when the value of a property changes.
        /// Updates Title, TitleBarToolTip and DomainRoot_System combobox item when model's Identifier has changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void OnModelsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Until a DomainRoot exists, any property change, not only a change to Identifier,
            // just refreshes the title bar text through UpdateTitleBarText.
            if (DomainRoot == null)
            {
                UpdateTitleBarText();
                return;
            }

            if (e.PropertyName != "Identifier" || DomainRoot == null)
            {
                return;
            }

            Title = Model.Identifier;

            this.TitleBarText = string.Format(CultureInfo.CurrentCulture, TextResources.DetailInformation, Model.Identifier, HeaderText);
            // Owner is used here without a null check, so this path expects the frame to have an
            // owner.
            this.Owner.TitleToolTip = TitleBarText;

            // Pushes the new identifier into the domain root's System value so that it shows the
            // renamed system.
            DomainRoot.System = Model.Identifier;
        }

        #endregion Event handling

        protected override void CleanUpmanagedResources()
        {
            base.CleanUpmanagedResources();
            if (Model != null)
            {
                Model.PropertyChanged -= OnModelsPropertyChanged;
            }
        }
    }
}
