using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// ViewModel for a Toolbox child.
    /// </summary>
    public class ToolboxChildViewModel : CategorizerChildViewModel,
                                         IContextualHelpProvider
    {
        private bool isSelected;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value><value>True</value> if this instance is selected otherwise; <value>False</value></value>
        [RaisePropertyChanged]
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (isSelected != value)
                {
                    isSelected = value;
                    RaiseViewModelPropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// Gets the name to show of this node
        /// </summary>
        /// <value>The name of the display.</value>
        public override string NameToShow
        {
            get
            {
                // The child name is the Name of the design that came from the supported type's
                // graphic design.
                return GraphicDesign.Name;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolboxChildViewModel"/> class.
        /// </summary>
        /// <param name="design">The design.</param>
        /// <param name="viewFrame">The view frame.</param>
        public ToolboxChildViewModel(GraphicDesign design, IViewFrame viewFrame)
            : base(design, viewFrame)
        {
        }

        #region IContextualHelpProvider Members

        /// <summary>
        /// Gets the help context.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="invokeContext">The invoking context.</param>
        /// <returns>Help context description for lifetime drill down Editors.</returns>
        public virtual HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            var element = item.Source as FrameworkElement;
            if (element != null)
            {
                if (element.DataContext is CompositeEditorViewModel)
                {
                    return new HelpContext("GT.CE.ToolBoxPane", false, "");
                }
                if (element.DataContext is FacetEditorViewModel)
                {
                    return new HelpContext("GT.FE.ToolBoxPane", false, "");
                }
                if (element.DataContext is InterfaceEditorViewModel)
                {
                    return new HelpContext("GT.IE.ToolBoxPane", false, "");
                }
                if (element.DataContext is ToolboxEditorViewModel)
                {
                    return new HelpContext("GT.CE.ToolBoxPane", false, "");
                }
            }
            return new HelpContext("GT.ToolBoxPane", false, "");
        }

        /// <summary>
        /// Determines whether this instance can handle the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="invokeContext">The invoking context.</param>
        /// <returns>if this instance can handle the specified item returns <c>true</c>, otherwise <c>false</c>.</returns>
        public virtual bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // A source that is not a FrameworkElement is not handled. Elements bound to the
            // view frame itself are left to other providers.
            var element = item.Source as FrameworkElement;
            return item.HelpItem == null && element != null && !(element.DataContext is IViewFrame);
        }

        #endregion
    }
}
