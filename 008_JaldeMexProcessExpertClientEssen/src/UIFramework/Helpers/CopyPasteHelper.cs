namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Windows;
    using JaldeMex.ProcessExpert.CommonResources.Resources;
    using JaldeMex.ProcessExpert.Core.Commands;
    using JaldeMex.ProcessExpert.Core.DataObjects;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Utilities;

    /// <summary>
    /// Supports copyPaste operation.
    /// </summary>
    public static class CopyPasteHelper
    {
        /// <summary>
        /// Copy the sequence of entities into clip board.
        /// </summary>
        /// <param name="items">The Copy paste data items.</param>
        /// <param name="value">The value to set in clipboard.</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
        public static void CopyDataToClipboard(IList<CopyPasteDataItem> items, string value = null)
        {
            // Items are serialized before the clipboard is cleared, so a serialization failure
            // leaves the clipboard as it was.
            byte[] clipBoardData = items.DataContractSerializeToBinary(typeof(IList<CopyPasteDataItem>));

            // The Clipboard will be emptied by setting DataObject.
            Clipboard.Clear();

            DataObject dataToClipBoard = new DataObject();

            // Setting the data with specific the data format so that we can retrieve back the stored data in other application.
            if (!string.IsNullOrEmpty(value))
            {
                // Plain text is added only when a value is given, so other applications can paste
                // readable text.
                dataToClipBoard.SetData(DataFormats.Text, value);
            }

            dataToClipBoard.SetData(@TextResources.StruxureWare, clipBoardData);
            // Passing false means the data is not kept on the clipboard after the application
            // exits.
            Clipboard.SetDataObject(dataToClipBoard, false);
        }

        /// <summary>
        /// From the internal data format retrieves the sequence of data transport objects to be copied.
        /// </summary>
        public static IList<CopyPasteDataItem> RetrieveDataInternalFormat()
        {
            IList<CopyPasteDataItem> dataObjs = new List<CopyPasteDataItem>();
            IDataObject retrievedObjectFromClipboard = Clipboard.GetDataObject();
            // Without internal-format data, an empty list is returned, never null.
            if (retrievedObjectFromClipboard != null && retrievedObjectFromClipboard.GetDataPresent(@TextResources.StruxureWare))
            {
                dataObjs = ((byte[])retrievedObjectFromClipboard.GetData(@TextResources.StruxureWare))
                    .DataContractDeserializeFromBinary<IList<CopyPasteDataItem>>(null);
            }

            return dataObjs;
        }

        /// <summary>
        /// Returns whether there exists any data in internal format copied in the clipboard.
        /// </summary>
        public static bool ContainsInternalFormatData()
        {
            IDataObject retrievedObjectFromClipboard = Clipboard.GetDataObject();

            return (retrievedObjectFromClipboard != null) && (retrievedObjectFromClipboard.GetDataPresent(@TextResources.StruxureWare));
        }

        /// <summary>
        /// Create multitarget paste args.
        /// </summary>
        /// <param name="selectedTargets">The selected targets.</param>
        public static MultitargetPasteArgs CreateMultitargetPasteArgs(IEnumerable<IViewModel> selectedTargets)
        {
            // Each selected view model's Model must be an Entity; its Key becomes a paste target.
            var targetIdentifiers = selectedTargets.Cast<IViewModel>().Select(selectedObject => ((Entity)selectedObject.Model).Key).ToList();

            var multiPasteArgs = new MultitargetPasteArgs();
            var dataObjs = RetrieveDataInternalFormat();
            multiPasteArgs.TargetKeys = targetIdentifiers;
            multiPasteArgs.PasteDataItems = dataObjs.ToList();
            return multiPasteArgs;
        }
    }
}
