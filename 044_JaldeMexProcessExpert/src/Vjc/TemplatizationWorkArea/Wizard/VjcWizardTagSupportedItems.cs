/*
 * Maps each wizard tag kind to the ordered list of field names the wizard supports for that kind.
 * Each key is a resource text constant from VjcTemplatizationTexts, brought in through the static
 * using.
 */
namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Wizard
{
    using System.Collections.Generic;
    using static JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Resources.Base.VjcTemplatizationTexts;

    public static class VjcWizardTagSupportedItems
    {
        /// <summary>
        /// Only the field reference is readonly, so every caller shares one dictionary and the same
        /// lists. If two resource keys had equal text, the initializer's Add would throw and the
        /// class would fail to initialize.
        /// </summary>
        public static readonly IDictionary<string, List<string>> TagElements = new Dictionary<string, List<string>>
        {
            { VariableTag, new List<string>{"Disabled", "Name", "Addr", "Type", "RawZero", "RawFull", "EngZero", "EngFull", "EngUnits", "Format", "Deadband", "Comment", "Custom1", "Custom2", "Custom3", "Custom4", "Custom5", "Custom6", "Custom7", "Custom8", "Historize", "ItemName" }},
            { Equipment, new List<string>{"Disabled", "NamePath", "NameID", "DisplayName", "Type", "Location", "Page", "Content", "Help", "Comment", "Parameters", "Tagprefix", "Hidden", "Custom1", "Custom2", "Custom3", "Custom4", "Custom5", "Custom6", "Custom7", "Custom8", "Scheduled", "DefaultState", "ScheduledID", "DeviceSchedule" }},
            { AdvancedAlarm, new List<string>{"Disabled", "Name", "Desc", "Expr", "Category", "Area", "Priv", "Help", "Comment", "Delay", "Custom1", "Custom2", "Custom3", "Custom4", "Custom5", "Custom6", "Custom7", "Custom8", "Paging", "PagingG", "Historize", "ItemName" }},
            { DigitalAlarm, new List<string>{"Disabled", "Name", "Desc", "Var_A", "Var_B", "Category", "Area", "Priv", "Help", "Comment", "Delay", "Custom1", "Custom2", "Custom3", "Custom4", "Custom5", "Custom6", "Custom7", "Custom8", "Paging", "PagingG", "Historize", "ItemName" }},
            { TrendTag, new List<string>{"Disabled", "Name", "Expr", "Trig", "SamplePer", "Type", "Comment", "FileName", "StorMethod", "Area", "Priv", "EngUnits", "Format", "Files", "Time", "Period", "Historize", "ItemName" }}
        };
    }
}
