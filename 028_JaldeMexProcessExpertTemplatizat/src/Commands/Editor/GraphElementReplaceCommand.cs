/*
 * Replaces a graph element's base template with one the user picks in a modal template browser.
 * Initialize builds an UpdateElement inner command on the target's model within the context's base
 * template. Handle takes the element's identifier, opens the browser through ShowReplaceDialog
 * and, on OK, passes the chosen and current templates to ShowMessage. ShowMessage either shows an
 * error box or calls Update on the target with the chosen template. The command is hidden for
 * extended ports.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Shapes;

    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

    /// <summary>
    /// The graph element replace command.
    /// </summary>
    [CommandBinding(typeof(IGraphElementUpdateable), CommandTriggers.ContextMenu, CommandInvokingEnvironments.Editor, DisplayCategory = 90, DisplayOrder = 12)]
    public class GraphElementReplaceCommand : EditorServerCommand
    {
        #region Public Methods and Operators

        /// <inheritdoc />
        public override void Initialize()
        {
            // Replacing changes the template, so it counts as an edit.
            this.IsEditCommand = true;
            this.DisplayName = "Replace";
            this.IconResourceKey = "IxReplace";

            // Reference stays null; the chosen template reaches the element only later, through
            // Update in ShowMessage.
            this.InnerCommand = new Templatization.Commands.UpdateElement
            {
                Aggregate = this.Context.BaseTemplate,
                Target = ((ViewModelBase)this.Target).Model,
                Reference = null
            };
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        protected override bool IsVisibleCommand()
        {
            // Extended ports never offer Replace.
            return !(this.Target is GraphExtendedPortViewModel);
        }

        /// <inheritdoc />
        protected override void Handle()
        {
            GraphObject viewModel;
            string elementName;

            // Nested elements read their identifier as a GraphMemberViewModel, and any other
            // target is treated as a block and read as a GraphElementViewModel; both casts assume
            // the target is one of these two kinds.
            if (this.Target is GraphNestedViewModel)
            {
                viewModel = this.Target as GraphNestedViewModel;
                elementName = ((GraphMemberViewModel)viewModel).Identifier;
            }
            else
            {
                viewModel = this.Target as GraphBlockViewModel;
                elementName = ((GraphElementViewModel)viewModel).Identifier;
            }

            // The dialog view model is disposed when this block ends, after the modal dialog in
            // ShowReplaceDialog has closed.
            using (var selectTemplateViewModel = new TemplateBrowserDialog(((ViewModelBase)viewModel).Model, ((ViewModelBase)viewModel).Frame))
            {
                // The title has the form "<identifier>:Replace", and ShowMessage reuses that form
                // for its error box.
                selectTemplateViewModel.Title = elementName + ":" + "Replace";
                // The icon geometry is looked up in application resources by the frame's icon key;
                // if the key is missing or the resource is not a Geometry, Data is null.
                selectTemplateViewModel.IconPath = new Path { Data = Application.Current.TryFindResource(((ViewModelBase)viewModel).Frame.IconResourceKey) as System.Windows.Media.Geometry };
                this.ShowReplaceDialog(selectTemplateViewModel, elementName, viewModel);
            }
        }
        #endregion

        #region Private Methods and Operators

        /// <summary>
        /// Show the select reference dialog
        /// </summary>
        /// <param name="selectTemplateViewModel">
        /// The select reference view model.
        /// </param>
        /// <param name="elementName">
        /// The selected block's name.
        /// </param>
        /// <param name="viewModel">
        /// A graph block view model already bind to the replace command
        /// </param>
        private void ShowReplaceDialog(TemplateBrowserDialog selectTemplateViewModel, string elementName, GraphObject viewModel)
        {
            // The view binds to the dialog view model and repeats its title and icon in its own
            // title bar.
            var selectDialog = new TemplateBrowser
            {
                DataContext = selectTemplateViewModel,
                TitleIconVisibility = Visibility.Visible,
                IconPath = new Path { Data = Application.Current.TryFindResource(((ViewModelBase)viewModel).Frame.IconResourceKey) as System.Windows.Media.Geometry },
                Title = selectTemplateViewModel.Title
            };
            // This is called on the browser before the dialog is shown.
            selectTemplateViewModel.TemplateBrowser.OnEditorModeChange();
            // The dialog blocks all windows until it closes, and any result other than OK leaves
            // the element untouched.
            if (ViewModelMessageServiceHelper.ShowDialogBlockingAll(viewModel, selectDialog, false) == MessageBoxResult.OK)
            {
                // Both the selected browser item and the target must provide a base template;
                // otherwise the method ends silently, with no message and no update.
                var identified = selectTemplateViewModel.TemplateBrowser.SelectedItem as IBaseTemplateProvider;
                var targetIdentified = this.Target as IBaseTemplateProvider;
                if (identified != null && targetIdentified != null)
                {
                    var selectedTemplate = identified.GetTargetBaseTemplate();
                    var targetTemplate = targetIdentified.GetTargetBaseTemplate();
                    this.ShowMessage(selectedTemplate, targetTemplate, elementName, viewModel);
                }
            }
        }

        /// <summary>
        /// Show a message if the selected block cannot be replace the target bloc
        /// </summary>
        /// <param name="selectedTemplate">
        /// Selected block
        /// </param>
        /// <param name="targetTemplate">
        /// Target block that should be replace
        /// </param>
        /// <param name="elementName">
        /// The selected block's name
        /// </param>
        /// <param name="viewModel">
        /// The graph block view model
        /// </param>
        private void ShowMessage(Templatization.BaseTemplate selectedTemplate, Templatization.BaseTemplate targetTemplate, string elementName, GraphObject viewModel)
        {
            // An empty message at the end means the replacement is accepted.
            string message = string.Empty;
            // The checks run in order and each one overwrites the message, so a conversion error
            // found later replaces the equality error.
            if (selectedTemplate.Equals(targetTemplate))
            {
                message = string.Format(CultureInfo.CurrentCulture, Strings.MsgxUpdatexErrorxEqual);
            }

            // A selected interface cannot stand in for an element whose current template is a
            // Template.
            if (selectedTemplate is Templatization.Interface && targetTemplate is Templatization.Template)
            {
                message = string.Format(CultureInfo.CurrentCulture, Strings.MsgxUpdatexErrorxConvert, Strings.Interface, Strings.Template);
            }

            // The reverse case, a Template replacing an interface, is refused the same way with
            // the argument order swapped.
            if (selectedTemplate is Templatization.Template && targetTemplate is Templatization.Interface)
            {
                message = string.Format(CultureInfo.CurrentCulture, Strings.MsgxUpdatexErrorxConvert, Strings.Template, Strings.Interface);
            }

            // The target is updated only when no check set a message.
            if (string.IsNullOrEmpty(message))
            {
                ((IGraphElementUpdateable)this.Target).Update(selectedTemplate);
            }
            else
            {
                // The error is shown as an OK-only box, modal over all windows, parented to the
                // element's frame and titled "<identifier>:Replace".
                ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(((ViewModelBase)viewModel).Frame, message, elementName + ":" + "Replace", ((ViewModelBase)viewModel).Frame.IconResourceKey, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, null, null, false, Double.NaN, Double.NaN, false);
            }
        }

        #endregion
    }
}
