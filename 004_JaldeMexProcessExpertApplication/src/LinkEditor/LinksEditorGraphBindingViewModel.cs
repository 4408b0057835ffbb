using JaldeMex.ProcessExpert.CanvasFoundation.Interfaces;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor
{
    /// <summary>
    /// Represents link edge view model
    /// </summary>
    public class LinksEditorGraphBindingViewModel : InteractiveViewModelBase, IGraphicalSelection
    {
        /// <summary>
        /// backing field for IsSelected
        /// </summary>
        private bool isSelected;

        /// <summary>
        /// Initializes a new instance of the <see cref="LinksEditorGraphBindingViewModel"/> class.
        /// </summary>
        /// <param name="model">The Model</param>
        /// <param name="frame">The Frame</param>
        public LinksEditorGraphBindingViewModel(object model, IViewFrame frame)
            : base(model, frame)
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether this binding is selected.
        /// </summary>
        /// <value>
        /// <c>true</c> in case of a binding is selected, otherwise <c>false</c>.
        /// </value>
        [JaldeMex.ProcessExpert.ClientEssentials.UIFramework.RaisePropertyChangedAttribute]
        public bool IsSelected
        {
            get
            {
                // Selection state of one binding in the link editor graph.
                return this.isSelected;
            }

            set
            {
                // Equal values are ignored, so setting the same value twice raises no change
                // notification.
                if (this.isSelected != value)
                {
                    this.isSelected = value;
                    // Raised through the expression overload so the property name survives a
                    // rename.
                    this.RaiseViewModelPropertyChanged(() => this.IsSelected);
                }
            }
        }

        #region IGraphicalSelection

        /// <summary>
        /// Method to handle updated selection event.
        /// </summary>
        public void UpdatedGraphicalSelection()
        {
        }

        #endregion
    }
 }
