using System;
using System.Globalization;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Controls.PasswordBox;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using TextResources = JaldeMex.ProcessExpert.CommonResources.Resources.TextResources;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    public static partial class Helper
    {
        /// <summary>
        /// The parameters of a frame of the templates' library (system "Global", domain
        /// "Templatization"), its content made by the given factory when the frame is new.
        /// </summary>
        public static FrameCreationParameters GetFrameCreationParameters(Type contentType, object rootId, Func<FrameContent> contentProvider)
        {
            return new FrameCreationParameters("Global", "Templatization", contentType.Name, contentType, rootId, contentProvider);
        }

        /// <summary>
        /// Opens (or brings forward) the frame of the given content in the work area, with its title and icon.
        /// </summary>
        public static IViewFrame OpenFrame(IWorkArea workArea, Type contentType, object rootId, Func<FrameContent> contentProvider, string title, string iconResourceKey)
        {
            IViewFrame frame = workArea.OpenFrame(GetFrameCreationParameters(contentType, rootId, contentProvider));
            frame.ViewTitle = title;
            frame.IconResourceKey = iconResourceKey;
            frame.IsClosable = true;
            return frame;
        }

        /// <summary>
        /// Opens the editor of a template in the work area: an interface's editor for an
        /// interface, the composite editor for any other template.
        /// </summary>
        public static IViewFrame OpenEditor(IViewFrame owner, BaseTemplate template, EditorMode mode, IWorkArea workArea)
        {
            Type editorType = template is Interface ? typeof(InterfaceEditorViewModel) : typeof(CompositeEditorViewModel);
            Func<FrameContent> editor = () => template is Interface
                ? (FrameContent)new InterfaceEditorViewModel(template, mode)
                : new CompositeEditorViewModel(template, mode);
            IViewFrame frame = OpenFrame(workArea ?? owner.Owner, editorType, template.UId, editor, template.Identifier, "Library");
            frame.LoadData();
            return frame;
        }

        /// <summary>
        /// Gives a dialog of the context the header of its editor: the title the editor gives the
        /// dialog's command and, for a message, the editor's icon.
        /// </summary>
        public static void CofigureHeaderDialog(TemplatizationContext context, object dialog)
        {
            var baseDialog = dialog as IBaseDialog;
            if (baseDialog != null && string.IsNullOrEmpty(baseDialog.Title))
            {
                var editorContext = context as BaseTemplateEditorContext;
                baseDialog.Title = editorContext != null
                    ? BaseTemplateEditorViewModel.TitleFormat(editorContext, baseDialog.CommandHeader)
                    : baseDialog.CommandHeader;
            }

            var message = dialog as MessageDialog;
            if (message != null && message.IconKey == null && context.ViewFrame != null)
            {
                message.IconKey = context.ViewFrame.IconResourceKey;
            }
        }

        /// <summary>
        /// Asks for the password protecting the library's templates; the dialog's view model sends
        /// it to the server to be checked. OK when it was accepted.
        /// </summary>
        public static MessageBoxResult VerifyTemplateOfflineSecurityPassword(object model, IViewFrame frame, string libraryName)
        {
            using (var viewModel = new VerifyTemplateOfflinePasswordViewModel(model, frame))
            {
                var dialog = new VerifyApplicationPassword
                {
                    Title = string.Format(CultureInfo.CurrentCulture, "{0}: {1}", libraryName, TextResources.VerifyPassword),
                    DataContext = viewModel
                };

                return ClientContext.Instance.Host.MessageService.ShowDialogBlockingAll(frame, dialog, false);
            }
        }
    }
}
