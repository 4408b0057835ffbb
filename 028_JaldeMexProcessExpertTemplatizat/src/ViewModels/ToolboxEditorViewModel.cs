namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    #region Using Directives
    using Components;
    using ClientEssentials.UIFramework;
    using ClientEssentials.UIFramework.Extensions;
    using CommonDragDropServices;
    using System.Collections.Generic;
    using System.Windows;
    using CommandStatus = JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandStatus;
    using CommandTriggers = JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandTriggers;
    using RaisePropertyChangedAttribute = JaldeMex.ProcessExpert.ClientEssentials.UIFramework.RaisePropertyChangedAttribute;
    #endregion

    /// <summary>
    /// This class contains properties that the ToolboxEditor UserControl can data bind to.
    /// </summary>
    public class ToolboxEditorViewModel : ToolboxViewModel, IEditorTool
    {
        /// <summary>
        /// Gets a value indicating whether the the current tool is only showed on the editor mode.
        /// </summary>
        public bool IsOnlyEditMode { get; private set; }

        /// <summary>
        /// Initializes a new instance of the ToolboxEditorViewModel class.
        /// </summary>
        public ToolboxEditorViewModel(IViewFrame viewFrame)
             : base(viewFrame)
        {
            // Marks this toolbox as a tool shown only in editor mode.
            this.IsOnlyEditMode = true;
        }
        
        /// <summary>
        /// Gets the drag and drop data
        /// </summary>
        /// <param name="dragDropInformation">Drag and drop information</param>
        /// <returns>Drag and drop data</returns>
        public override IDataObject GetData(DragDropInformation dragDropInformation)
        {
            // The drag source is wrapped in a one-item list under the IEnumerable<object> format,
            // so drop targets read a sequence even when only one item is dragged.
            return new DataObject(typeof(IEnumerable<object>), new List<object>() { dragDropInformation.DragSource });
        }

        /// <summary>
        /// Nothing needs to change in this toolbox when the editor mode switches.
        /// </summary>
        public void OnEditorModeChange()
        {
        }

        /// <summary>
        /// Nothing needs to change in this toolbox when the aggregate is updated.
        /// </summary>
        public void OnAggregateUpdated()
        {
        }
    }
}
