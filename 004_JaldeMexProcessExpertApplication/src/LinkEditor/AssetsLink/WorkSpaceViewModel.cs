using System.ComponentModel;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Collections;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using Commands = JaldeMex.ProcessExpert.Application.Commands;
using Feedbacks = JaldeMex.ProcessExpert.Application.Commands.Feedbacks;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.AssetsLink
{
    /// <summary>
    ///  View Model Class for Assets and Work Space heirarchical display
    /// </summary>
    public class WorkSpaceViewModel : InteractiveViewModelBase, IBusyIndicator
    {
        #region Private Fields
        /// <summary>
        /// Same frame as the one passed to the base class.
        /// </summary>
        private IViewFrame frame;
        private string identifier;
        private bool isExpanded;
        // work space collection for the children
        private ObservableCollection<WorkSpaceViewModel> workSpaces;
        private string description;

        private bool isBusy;
        #endregion

        #region Properties
        /// <summary>
        /// Gets the identifier.
        /// </summary>
        [RaisePropertyChanged]
        public virtual string Identifier
        {
            get
            {
                return identifier;
            }

            set
            {
                // Raises a notification only when the text actually changes, compared ordinally.
                if (identifier != value)
                {
                    identifier = value;
                    this.RaiseViewModelPropertyChanged("Identifier");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether is expanded.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsExpanded
        {
            get
            {
                return isExpanded;
            }

            set
            {
                if (isExpanded != value)
                {
                    isExpanded = value;
                    this.RaiseViewModelPropertyChanged("IsExpanded");
                }
            }
        }

        /// <summary>
        /// Parent of hierarchical display
        /// </summary>
        public IViewModel Parent { get; set; }

        /// <summary>
        /// Work space collection for the children.
        /// </summary>
        [RaisePropertyChanged]
        public ObservableCollection<WorkSpaceViewModel> WorkSpaces
        {
            get
            {
                return this.workSpaces;
            }

            set
            {
                // Assigning the same collection raises nothing. A new collection raises a
                // notification even if it holds the same items.
                if (ReferenceEquals(this.workSpaces, value))
                {
                    return;
                }

                this.workSpaces = value;
                this.RaiseViewModelPropertyChanged("WorkSpaces");
            }
        }

        /// <summary>
        /// Description for the asset/Workspace
        /// </summary>
        [RaisePropertyChanged]
        public string Description
        {
            get
            {
                return this.description;
            }

            set
            {
                if (this.description == value)
                {
                    return;
                }

                this.description = value;
                this.RaiseViewModelPropertyChanged("Description");
            }
        }
        #endregion
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkSpaceViewModel"/> class.
        /// </summary>
        /// <param name="model">
        /// Contains asset work space data.
        /// </param>
        /// <param name="frame">
        /// The frame.
        /// </param>
        /// <param name="parent">
        /// The Parent.
        /// </param>
        public WorkSpaceViewModel(object model, IViewFrame frame, IViewModel parent)
            : base(model, frame)
        {
            // The model must be a BaseEntity. Otherwise "as" yields null and reading Identifier
            // throws NullReferenceException.
            this.Identifier = (model as Instantiation.BaseEntity).Identifier;
            this.frame = frame;
            this.Parent = parent;  
        }

        /// <summary>
        /// This constructor leaves Identifier, Parent and WorkSpaces null.
        /// </summary>
        public WorkSpaceViewModel(IViewFrame frame)
            : base(frame)
        {
        }
        #endregion

        /// <summary>
        /// Gets or sets a value indicating busy state.
        /// </summary>
         [RaisePropertyChanged]
        public bool IsBusy
        {
            // Set around delete commands through IBusyIndicator.
            get { return isBusy; }
            set
            {
                if (isBusy != value)
                {
                    isBusy = value;
                    this.RaiseViewModelPropertyChanged("IsBusy");
                }
            }
        }
        #region Public Methods
        /// <summary>
        /// Suspends the busy indicator.
        /// </summary>
        public void SuspendBusyIndicator()
        {
            // Sets the flag rather than counting calls. One suspend cancels any number of earlier
            // resumes.
            this.IsBusy = false;
        }

        /// <summary>
        /// Resumes the busy indicator.
        /// </summary>
        public void ResumeBusyIndicator()
        {
            this.IsBusy = true;
        }
        #endregion

        /// <summary>
        /// Processes the command feedback.
        /// </summary>
        /// <param name="feedback">The feedback.</param>
        public override void ProcessCommandFeedback(FeedbackRequest feedback)
        {
            // Feedback arriving after the frame has closed is dropped. It is neither processed nor
            // passed to the base class.
            if (this.Frame == null || this.Frame.IsClosed)
            {
                return;
            }

            // Import feedback is handled here and not passed on.
            var importFeedback = feedback as Feedbacks.ImportFeedback;

            if (importFeedback != null)
            {
                CommandProcessing.ImportCommandProcessing(this, importFeedback);
                return;
            }

            // Import conflict feedback is handled the same way.
            var importConflictFeedback = feedback as Feedbacks.ImportConflictFeedback;
            if (importConflictFeedback != null)
            {
                CommandProcessing.ImportConflictCommandProcessing(this, importConflictFeedback);
                return;
            }

            // Any other feedback type gets the base handling.
            base.ProcessCommandFeedback(feedback);
        }
    }
}
