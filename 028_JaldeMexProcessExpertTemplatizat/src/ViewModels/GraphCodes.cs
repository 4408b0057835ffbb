/*
 * String codes whose values are exactly the same as their constant names.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public static class GraphCodes
    {
        public const string BindingsUpdated = "BindingsUpdated";
        public const string BlockOptimized = "BlockOptimized";
    }
}
