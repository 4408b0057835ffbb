/*
 * Registers, for the assignment editor view model in the Project area, an extension that loads the
 * editor's XAML resource dictionary from this assembly. Each request builds a new provider
 * instance.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor
{
    [ClientExtensionProvider("AssignmentEditorResourceProvider", "Project", typeof(AssignmentEditorViewModel))]
    public class AssignmentEditorResourceProvider : IExtensionProvider
    {
        public IClientExtension GetExtensionInstance()
        {
            return new DefaultResourceProvider(GetType().Assembly, @"Source\Editors\AssignmentEditor\Themes\ResDictionary.xaml");
        }
    }
}
