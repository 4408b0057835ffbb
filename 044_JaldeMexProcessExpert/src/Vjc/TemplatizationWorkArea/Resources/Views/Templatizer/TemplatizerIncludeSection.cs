namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Resources.Views.Templatizer
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Shapes;
    using Controls;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
    
    /// <summary>
    /// Interaction logic for TemplatizerIncludeSection.xaml
    /// </summary>
    public partial class TemplatizerIncludeSection : BaseModalDialog, IModalDialogFeedback, ICommonDialog, IBaseDialog
    {
        /// <summary>
        /// The message box result of whether the user clicked 'Yes' (or equivalent) or 'No' (or equivalent). 
        /// </summary>
        private MessageBoxResult result = MessageBoxResult.Cancel;

        /// <summary>
        /// Initializes a new instance of the TemplatizerIncludeSection class.
        /// </summary>
        public TemplatizerIncludeSection()
        {
            // Result starts as Cancel and changes only through Invoked.
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets the result of whether the user clicked 'Yes' (or equivalent) or 'No' (or equivalent) in the dialog.
        /// </summary>
        public override MessageBoxResult Result
        {
            get { return this.result; }
        }

        /// <summary>
        /// Gets or sets the command header.
        /// </summary>
        /// 
        /// <value>The command header.</value>
        public string CommandHeader { get; set; }
        
        /// <summary>
        /// Gets or sets the associated targets.
        /// </summary>
        /// 
        /// <value>The target list.</value>
        public IList<object> AssociatedTargets { get; set; }

        /// <summary>
        /// Called when Yes/OK button is clicked.
        /// </summary>
        /// 
        /// <param name="result">The message box result based on user response.</param>
        public void Invoked(MessageBoxResult result)       
        {
            // The result is only recorded here; this dialog does not close its own window.
            this.result = result;
        }

        /// <summary>
        /// Title of the Dialog
        /// </summary>
        string IBaseDialog.Title
        {
            get
            {
                return this.Title;
            }

            set
            {
                // The interface title forwards to the dialog's own Title.
                this.Title = value;
            }
        }
        
        /// <summary>
        /// Path for the Icon
        /// </summary>
        UIElement IBaseDialog.IconPath
        {
            set
            {
                // The explicit interface members forward to the base IconPath, so callers through
                // IBaseDialog and through the class see the same element.
                this.IconPath = value;
            }

            get
            {
                return this.IconPath;
            }
        }
    }
}
