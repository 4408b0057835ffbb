/*
 * Plain bindable holder of three string properties for one catalog content entry, with no
 * behavior.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer
{
    public class CatalogContentViewModel : ObservableViewModelBase
    {
        public string Id { get; set; }
        public string Identifier { get; set; }
        public string Version { get; set; }
    }
}
