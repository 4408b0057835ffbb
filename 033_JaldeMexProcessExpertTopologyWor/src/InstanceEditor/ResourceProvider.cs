/*
 * Registered as a Topology extension for FrameViewModel content. Each call returns a new
 * DefaultResourceProvider for the XAML resource dictionary at the given path in this assembly.
 */
using System.Reflection;

using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.InstanceEditor
{
    [ClientExtensionProvider("TopologicalInstanceEditorResourceProvider", "Topology", typeof(FrameViewModel))]
    public class ResourceProvider : IExtensionProvider
    {
        public IClientExtension GetExtensionInstance()
        {
            return new DefaultResourceProvider(this.GetType().Assembly, "Source\\Editors\\InstanceEditor\\Themes\\ResDictionary.xaml");
        }
    }
}
