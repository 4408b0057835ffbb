/*
 * Order keys for object commands, grouped in regions for the context menu, the button bar,
 * navigation, copy and paste, import and export, edit, delete, details and graph bindings. Many
 * values repeat, both inside a region and across regions, and several regions do not declare their
 * values in ascending order.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    public static class ObjectCommandOrder
    {
        /// <summary>
        /// Default is 0, the same value as NavigateTo and Import.
        /// </summary>
        public const int Default = 0;


        #region ContextMenu
        /// <summary>
        /// The creation entries run from 20 to 100, with related entries one apart, such as 20 and
        /// 21, or 70, 71 and 72.
        /// </summary>
        public const int SwitchAlwaysCommand = 10;           
        public const int CreateOptimizedParameterCommand = 20;
        public const int CreateOptimizedInputCommand = 21;     
        public const int CreateElementaryCommand = 40;
        public const int CreateParameterEnumerationCommand = 50;
        public const int CreateRuleCommand = 60;
        public const int CreateDeferredSelectionCommand = 70;
        public const int CreateDeferredParameterCommand = 71;   
        public const int CreateDeferredPortCommand = 72;         
        public const int CreateExtendedPortCommand = 75;
        public const int CreateRuleColumnCommand = 100;

        /// <summary>
        /// This second run starts the numbering again, so ShowIsConnectedCommand at 50 equals
        /// CreateParameterEnumerationCommand, SwitchDirectionCommand at 60 equals
        /// CreateRuleCommand, and DeferGroupCommand at 100 equals CreateRuleColumnCommand.
        /// </summary>
        public const int ShowIsConnectedCommand = 50;      
        public const int SwitchDirectionCommand = 60;
        public const int SwitchModeCommand = 61;
        public const int IsExplodedCommand = 70;      
        public const int DeferGroupCommand = 100;
        #endregion ContextMenu

        #region "Button Bar"

        /// <summary>
        /// Both optimize entries hold 20, and GetSourceBindingCommand further down holds 20 as
        /// well.
        /// </summary>
        public const int OptimizeMemberBindingsCommand = 20;
        public const int OptimizeBlockBindingsCommand = 20;
        public const int ShowSelectedCommand = 50;
        public const int ShowUnboundCommand = 51;
        public const int OpenLogCommand = 55;
        /// <summary>
        /// ExtendFunctionCommand at 10, ConvertToConnector at 14 and GoToCommand at 15 are
        /// numerically below the entries declared before them.
        /// </summary>
        public const int ExtendFunctionCommand = 10;
        public const int GoToCommand = 15;
        public const int ConvertToConnector = 14;
        public const int GetSourceBindingCommand = 20;
        public const int GetTargetBindingCommand = 21;
        #endregion "Button Bar"

        #region "Navigation"

        /// <summary>
        /// NavigateTo at 0 is below every other navigation key.
        /// </summary>
        public const int NavigateTo = 0;

        public const int LocationsCommand = 30;

        public const int UsagesCommand = 40;

        public const int OpenViewOnlyModeCommand = 50;

        public const int OpenEditModeCommand = 51;

        public const int OpenEditExtendCommand = 52;

        #endregion "Navigation"

        #region "CopyPaste"

        /// <summary>
        /// CutCommand at 5 comes below CopyCommand at 10 and PasteCommand at 20.
        /// </summary>
        public const int CutCommand = 5;

        public const int CopyCommand = 10;

        public const int PasteCommand = 20;

        #endregion "CopyPaste"


        #region "Import Export"

        public const int Import = 0;

        public const int Export = 10;

        #endregion "Import Export"


        #region "Edit"

        public const int UpdateCommand = 10;

        public const int ReplaceCommand = 12;

        public const int ExcludeCommand = 15;

        public const int DeleteRuleColumnCommand = 20;

        #endregion "Edit"

        #region "Delete"

        public const int DeleteCommand = 50;

        #endregion "Delete"

        #region "Details"

        /// <summary>
        /// RenameCommand is declared first, but its 70 is larger than ShowPropertiesCommand at 50.
        /// </summary>
        public const int RenameCommand = 70;

        public const int ShowPropertiesCommand = 50;

        #endregion "Details"

        #region "Graph Bindings"

        /// <summary>
        /// MoveBinding at 16 is the only graph-bindings key.
        /// </summary>
        public const int MoveBinding = 16;

        #endregion "Graph Bindings"
    }
}
