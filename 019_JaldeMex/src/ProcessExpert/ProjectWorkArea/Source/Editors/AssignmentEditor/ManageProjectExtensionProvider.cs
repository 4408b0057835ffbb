/*
 * An extension provider registered through its attribute with a name, a category and the
 * IProjectManagerSupport type. Each call to GetExtensionInstance returns a new ProjectExtension.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.ProjectWorkArea.Source.Editors.AssignmentEditor.Extensions;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Source.Editors.AssignmentEditor
{
    [ClientExtensionProviderAttribute("ManageProjectExtensionProvider", "Project", typeof(IProjectManagerSupport))]
    public class ManageProjectExtensionProvider : IExtensionProvider
    {
        public IClientExtension GetExtensionInstance()
        {
            return new ProjectExtension();
        }
    }
}
