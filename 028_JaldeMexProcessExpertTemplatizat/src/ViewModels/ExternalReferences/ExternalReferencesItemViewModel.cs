/*
 * A base tree-item view model for the external-references pane, with a display name, an icon
 * design and context-menu commands fetched on demand, which also answers contextual-help requests.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.ExternalReferences
{
    public class ExternalReferencesItemViewModel : InteractiveViewModelBase, IDesignedObject, IContextualHelpProvider

    {
        #region Properties
        /// <summary>
        /// Gets or sets the view mode name, overriding default behavior
        /// </summary>
        public virtual string NameToShow { get; set; }

        #region Commands
        public override IEnumerable<ICommand> Commands
        {
            get
            {
                // Recomputed on every read from the frame's domain-object service for the current
                // Model, so nothing is cached.
                return Frame.DomainObjectService.GetContextMenuCommands(Model, this);
            }
        }
        #endregion

        #region GraphicDesign
        private GraphicDesign graphicDesign;
        /// <summary>
        /// Raises its change notification on every set, even when the same design is assigned
        /// again.
        /// </summary>
        public virtual GraphicDesign GraphicDesign
        {
            get { return graphicDesign; }
            set
            {
                graphicDesign = value;
                RaiseViewModelPropertyChanged("GraphicDesign");
            }
        }

        #endregion

        #endregion

        #region Con(Des)tructors

        /// <summary>
        /// Leaves Model unset; the category, system and default-creator items are built this way,
        /// so for them the command lookup gets no model.
        /// </summary>
        public ExternalReferencesItemViewModel(IViewFrame frame) : base(frame)
        {
        }

        public ExternalReferencesItemViewModel(object model, IViewFrame frame)
            : base(model, frame)
        {
        }

        #endregion

        #region IContextualHelpProvider

        /// <summary>
        /// Picks the help key by the DataContext type of the source element, checking the composite
        /// editor first, so a context that is both kinds gets the "GT.CE" key; a non-element source
        /// or any other context falls back to the general key.
        /// </summary>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            var source = item.Source as FrameworkElement;
            if (source != null)
            {
                if (source.DataContext is CompositeEditorViewModel)
                {
                    return new HelpContext("GT.CE.ExternalReferencesPane");
                }
                if (source.DataContext is FacetEditorViewModel)
                {
                    return new HelpContext("GT.FE.ExternalReferencesPane");
                }
            }
            return new HelpContext("GT.ExternalReferencesPane");
        }

        /// <summary>
        /// Returns true only when no HelpItem is set, Source is a FrameworkElement and its
        /// DataContext is not itself a view frame.
        /// </summary>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Like GetHelpContext, Source is checked with as; a source that is not a
            // FrameworkElement is not handled.
            var source = item.Source as FrameworkElement;
            return item.HelpItem == null && source != null && !(source.DataContext is IViewFrame);
        }
        #endregion
    }
}
