using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    public static partial class Helper
    {
        /// <summary>
        /// What was dragged onto an editor from outside its canvas: the view model the running
        /// drag started from.
        /// </summary>
        public static object GetData(IViewFrame frame, IDataObject data)
        {
            return DragDropService.DragDropInformation == null ? null : DragDropService.DragDropInformation.DragSource;
        }

        /// <summary>
        /// The detail a confirmation shows of an element: its identifier.
        /// </summary>
        public static MessageBoxDetail GetDetailMessage(ViewModelBase model, TemplatizationContext context)
        {
            var identifiable = model.Model as IIdentifiable;
            return ViewModelMessageServiceHelper.GetDetailMessageBox(identifiable == null ? model.ToString() : identifiable.Identifier, string.Empty, null, context.ViewFrame);
        }

        /// <summary>
        /// Why an identifier is not well formed, or empty when it is.
        /// </summary>
        public static string ValidateIdentifierFormat(string identifier)
        {
            string error;
            WizardHelper.ValidateIdentifierFormat(identifier, out error);
            return error;
        }
    }
}
