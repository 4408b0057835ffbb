using System.Collections.Generic;
using System.Windows.Input;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Represents the search item of the template explorer.
    /// </summary>
    public abstract class SearchItemViewModel : InteractiveViewModelBase, IDesignedObject
    {
        /// <summary>
        /// Initializes a new instance of the SearchItemViewModel class.
        /// </summary>
        /// <param name="model">model to be loaded</param>
        /// <param name="frame"> UI view frame</param>
        protected SearchItemViewModel(object model, IViewFrame frame)
            : base(model, frame)
        {
        }

        /// <summary>
        /// Gets the Identifier of the object
        /// </summary>
        public virtual string Identifier
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the Path of the object
        /// </summary>
        public virtual string Path
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets or sets the GraphicDesign of the object
        /// </summary>
        public GraphicDesign GraphicDesign
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the command array
        /// </summary>
        public override IEnumerable<ICommand> Commands
        {
            get
            {
                // Commands are fetched again on each read for the current Model, not cached.
                return Frame.DomainObjectService.GetContextMenuCommands(Model, this, null, true);
            }
        }

        /// <summary>
        /// Gets the Context object.
        /// </summary>
        public TemplatizationContext Context
        {
            get
            {
                // Direct cast: ContextInfo must be a TemplatizationContext or this throws
                // InvalidCastException.
                return (TemplatizationContext)Frame.ContextInfo;
            }
        }
    }
}
