using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.CommonResources.Resources;
// using JaldeMex.ProcessExpert.DataContract; (no such namespace; nothing of it is used)
using JaldeMex.ProcessExpert.FoundationEssentials.ExceptionHandling;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.ExceptionHandling;
using JaldeMex.ProcessExpert.Utilities.MVVM;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Editor
{
    /// <summary>
    /// Base class for core tools.
    /// </summary>
    public abstract class ToolResource : ObservableViewModelBase, IGraphicalTool
    {
        #region Constructor
        protected ToolResource()
        {
        }
        #endregion
        #region Properties
        /// <summary>
        /// Name and description start empty rather than null; the tool is visible by default.
        /// </summary>
        private string toolName = string.Empty;
        private string toolDescription = string.Empty;
        private bool toolIsVisible = true;
        private bool isStartupComplete;
        
        /// <summary>
        /// Gets or sets a value indicating whether this tool is busy.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this tool is busy; otherwise, <c>false</c>.
        /// </value>
        private bool isToolBusy;
        /// <summary>
        /// Change notification is raised only on an actual change, which avoids redundant binding
        /// updates.
        /// </summary>
        public bool IsToolBusy
        {
            get { return isToolBusy; }
            set
            {
                if (isToolBusy != value)
                {
                    isToolBusy = value;
                    RaiseViewModelPropertyChanged("IsToolBusy");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this tool is active in the ToolManager.
        /// </summary>
        private bool istoolSelected;
        /// <summary>
        /// Raises IsToolSelected only when the value actually flips.
        /// </summary>
        public bool IsToolSelected
        {
            get { return istoolSelected; }
            set
            {
                if (istoolSelected != value)
                {
                    istoolSelected = value;
                    RaiseViewModelPropertyChanged("IsToolSelected");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this tool is startup complete.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this tool is startup complete; otherwise, <c>false</c>.
        /// </value>
        public bool IsStartupComplete
        {
            get
            {
                return isStartupComplete;
            }
            // Unlike the busy and selected flags, this setter raises a change even when the value
            // is unchanged.
            set
            {
                isStartupComplete = value;
                RaiseViewModelPropertyChanged("IsStartupComplete");
            }
        }

        private object lockData;

        /// <summary>
        /// Gets or sets the data with which the tool was locked.
        /// </summary>
        /// <value>
        /// The data that was passed to the tool manager when the tool
        /// locked.
        /// </value>
        public object LockData
        {
            get { return lockData; }
            set
            {
                // Compares by reference because the field is object, so an equal but distinct
                // value still counts as a change and raises.
                if (lockData != value)
                {
                    lockData = value;
                    RaiseViewModelPropertyChanged("LockData");
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the tool.
        /// </summary>
        /// <value>The name.</value>
        public string ToolName
        {
            get
            {
                return toolName;
            }
            // Raises a change on every set, even when the name is the same.
            set
            {
                toolName = value;
                RaiseViewModelPropertyChanged("ToolName");
            }
        }

        /// <summary>
        /// Gets or sets the text description of the tool.
        /// </summary>
        /// <value>The text description.</value>
        public string ToolDescription
        {
            get
            {
                return toolDescription;
            }
            // Raises a change on every set, as ToolName does.
            set
            {
                toolDescription = value;
                RaiseViewModelPropertyChanged("ToolDescription");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ToolResource"/> is visible.
        /// </summary>
        /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
        public bool ToolIsVisible
        {
            get
            {
                return toolIsVisible;
            }
            // Raises a change on every set, with no equality check.
            set
            {
                toolIsVisible = value;
                RaiseViewModelPropertyChanged("ToolIsVisible");
            }
        }

        /// <summary>
        /// Tool engages this property if it invokes the ToggleObject/GorundObject methods from the LocomotionCommandExecutor.
        /// </summary>
        public GraphicalToolModes Mode { get; set; }
        #endregion
        #region Methods
        /// <summary>
        /// Does nothing by default; derived tools override it to run editor startup work.
        /// </summary>
        public virtual void OnEditorStartup()
        {
        }
        /// <summary>
        /// Does nothing by default; e holds caller-specific arguments and can be empty.
        /// </summary>
        public virtual void Start(object sender, IViewFrame frame, params object[] e)
        {
        }
#endregion
    }
}
