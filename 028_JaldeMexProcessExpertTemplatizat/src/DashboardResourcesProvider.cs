/*
 * Provides the XAML resources for the application dashboard view by loading a single presentation
 * dictionary from this assembly.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using System.Windows;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    public class DashboardResourcesProvider : IResourceProvider
    {
        #region IClientExtension Members

        public IMetaExtension Metadata { get; set; }

        #endregion

        #region IResourceProvider Members

        public ResourceDictionary Resources()
        {
            // GetType().Assembly picks the runtime type's assembly, so a subclass declared in
            // another assembly would resolve this path against its own assembly.
            return new DefaultResourceProvider(GetType().Assembly, new[] { @"\Resources\Views\Application\Application.Presentation.xaml" }).Resources();
        }

        #endregion
    }
}
