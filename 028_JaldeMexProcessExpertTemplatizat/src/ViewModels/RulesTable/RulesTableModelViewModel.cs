/*
 * Narrows the item base so the wrapped model must be an Entity. It only passes the model, the
 * frame and the owning table through.
 */
#region Using Directives

using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Data;

#endregion

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.RulesTable
{
    public class RulesTableModelViewModel : RulesTableItemViewModel
    {
        #region Constructor

        public RulesTableModelViewModel(Entity model, IViewFrame viewFrame, RulesTableViewModel ruleTable)
            : base(model, viewFrame, ruleTable)
        {
        }

        #endregion
    }
}
