using System.Collections.ObjectModel;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonResources.Repository.Commands.Components;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Editor;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Components
{
    /// <summary>
    /// ViewModel for tools and editors panels
    /// </summary>
    public abstract class ToolViewModel : ToolResource, IContextualizedObject, IViewModel
    {
        /// <summary>
        /// Context is read from Frame, which must implement IContextProvider.
        /// </summary>
        private IViewFrame frame;
        
        #region PROPERTIES    

        /// <summary>
        /// Gets or sets a value indicating whether the control can be closed or not
        /// </summary>
        public bool AllowClose { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if the control is pinned in the main panel
        /// </summary>
        public bool IsPinned { get; set; }

        /// <summary>
        /// The commands of the tool's own toolbar.
        /// </summary>
        public ObservableCollection<CommandInfo> CommandsInfo { get; } = new ObservableCollection<CommandInfo>();

        /// <summary>
        /// Gets the model binded to the ViewModel.
        /// </summary>
        public object Model { get; protected set; }

        /// <summary>
        /// Gets or sets the view frame.
        /// </summary>
        /// <value>The view frame.</value>
        public IViewFrame Frame
        {
            get { return frame; }
            private set
            {
                frame = value;
                RaiseViewModelPropertyChanged(() => Frame);
            }
        }

        /// <summary>
        /// Return the appropiate context object for the selected view
        /// in the Workspace area. Useful for accessing global information and methods.
        /// </summary>
        /// <value>The context.</value>
        public TemplatizationContext Context
        {
            // The cast throws if the frame's ContextInfo is not a TemplatizationContext.
            get { return (TemplatizationContext)((IContextProvider)Frame).ContextInfo; }
        }
        #endregion
        
        protected ToolViewModel(IViewFrame viewFrame)
		{
            Frame = viewFrame;
            // Tools are not closable unless a subclass or caller sets AllowClose. Editor tools
            // that are not closable get no bottom slot in InterfaceEditorTools.
            AllowClose = false;
		}

        public virtual void OnEditorClose()
        {}
    }
}
