using System;
using System.Collections.Generic;
using System.Globalization;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Services;
using JaldeMex.ProcessExpert.Templatization.Feedbacks;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.Utilities.MVVM;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// View model of view responsible for control feedback of "ItemNotFound" request.
    /// </summary>
    public class ItemNotFoundMessage : ObservableViewModelBase, IIconResourceProvider
    {
        IModalDialogFeedback dialog;

        RelayCommand<string> resultCommand;

        /// <summary>
        /// Gets the view frame.
        /// </summary>
        public IViewFrame Frame { get; private set; }

        /// <summary>
        /// Gets the icon resource proeprty.
        /// </summary>
        public string IconResource { get; private set; }

        /// <summary>
        /// Gets the icon fill property.
        /// </summary>
        public string IconFill { get; private set; }

        /// <summary>
        /// Gets or sets the result of the message dialog.
        /// </summary>
        public ItemNotFoundReplyValue Result { get; set; }

        /// <summary>
        /// Gets the feedback of the view model.
        /// </summary>
        public ItemNotFound Feedback { get; private set; }

        /// <summary>
        /// Gets the messege detail list with associated key items.
        /// </summary>
        public List<string> Details { get; private set; }

        /// <summary>
        /// Gets or sets the result relay command for choosen details.
        /// </summary>
        [RaisePropertyChanged]
        public RelayCommand<string> ResultCommand
        {
            get { return resultCommand; }

            private set
            {
                if (resultCommand != value)
                {
                    resultCommand = value;
                    RaiseViewModelPropertyChanged("ResultCommand");
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemNotFoundMessage"/> class.
        /// </summary>
        /// <param name="feedback">The feedback of the view model.</param>
        /// <param name="dialog">The message box discussion.</param>
        /// <param name="context">The context to fill graphic info.</param>
        public ItemNotFoundMessage(ItemNotFound feedback, IModalDialogFeedback dialog, TemplatizationContext context)
        {
            this.dialog = dialog;
            Feedback = feedback;
            // Abort is the starting result, so closing the dialog without choosing a reply leaves
            // the import aborted.
            Result = ItemNotFoundReplyValue.Abort;

            // The command parameter is the name of an ItemNotFoundReplyValue member, passed as a
            // string by the view.
            ResultCommand = new RelayCommand<string>(p => DialogResult(p));
            Frame = context.ViewFrame;
            
            UpdateMessage(context);
        }

        /// <summary>
        /// Update the text message related to missing element type and complete
        /// informaiton of the missing item generated through the feedback.
        /// </summary>
        /// <param name="context">Templatization context with graphic information.</param>
        private void UpdateMessage(TemplatizationContext context)
        {
            // The graphic design may be null for an unknown type; the message then shows only the
            // identifier and version line.
            GraphicDesign graphicDesign = context.GetGraphicDesign(Feedback.Type);
            var lines = new List<string>
            {
                string.Format(
                    CultureInfo.InvariantCulture, 
                    Resources.Base.Strings.VersionInformation, 
                    Feedback.Identifier, 
                    Feedback.Version)
            };

            // The icon and the type line are set only when a design exists, so IconResource stays
            // null otherwise.
            if (null != graphicDesign)
            {
                IconResource = graphicDesign.GraphicResourceKey;
                lines.Add(string.Format(
                    CultureInfo.InvariantCulture,
                    Resources.Base.Strings.DetailInformation,
                    Resources.Base.Strings.Type,
                    graphicDesign.Name));
            }

            Details = lines;
        }

        /// <summary>
        /// Process the chosen item to show in the message box.
        /// </summary>
        /// <param name="type">The item as a string value.</param>
        private void DialogResult(string type)
        {
            ItemNotFoundReplyValue value;
            // A parameter that is not a member name falls back to Abort rather than throwing.
            if (!Enum.TryParse(type, out value))
            {
                value = ItemNotFoundReplyValue.Abort;
            }

            Result = value;
            // The dialog is closed with OK whatever reply was chosen; callers must read Result,
            // not the message box result.
            if (null != dialog)
            {
                dialog.Invoked(System.Windows.MessageBoxResult.OK);
            }
        }
    }
}
