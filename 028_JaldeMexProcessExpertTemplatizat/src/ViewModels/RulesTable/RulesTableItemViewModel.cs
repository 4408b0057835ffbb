/*
 * Base for every item shown in a rules table. It keeps a reference to the owning table view model
 * and exposes the editor context, which it reads from the frame's context provider. Contextual
 * help requests are handed to the owning table, and the item accepts a request only when it
 * carries no specific help item. Cleanup drops the reference to the table before the base cleanup
 * runs.
 */
#region Using Directives

using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;

#endregion

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.RulesTable
{
    public class RulesTableItemViewModel : ViewModelBase, IContextualHelpProvider
    {
        #region Context

        /// <summary>
        /// Re-read from the frame on each access and cast to the template editor context. The
        /// result is null when the item has no frame.
        /// </summary>
        public BaseTemplateEditorContext Context
        {
            get
            {
                if (this.Frame != null)
                {
                    return (BaseTemplateEditorContext)((IContextProvider)this.Frame).ContextInfo;
                }
                return null;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the rules table view model where the current item is.
        /// </summary>
        public RulesTableViewModel RulesTableViewModel { get; private set; }

        #endregion

        #region Constructor

        public RulesTableItemViewModel(object model, IViewFrame frame, RulesTableViewModel ruleTable)
            : base(model, frame)
        {
            this.RulesTableViewModel = ruleTable;
        }

        #endregion

        protected override void CleanUpmanagedResources()
        {
            // Releases the owning table so the item no longer keeps it reachable after cleanup.
            this.RulesTableViewModel = null;
            base.CleanUpmanagedResources();
        }

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Help for every item is decided by the table, so cells, rows and columns share the
            // table's help topics.
            return this.RulesTableViewModel.GetHelpContext(item, invokeContext);
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return item.HelpItem == null;
        }
    }
}
