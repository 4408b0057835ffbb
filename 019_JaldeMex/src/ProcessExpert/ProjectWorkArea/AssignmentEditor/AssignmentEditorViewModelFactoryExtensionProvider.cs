/*
 * Registers the assignment editor's view model factory extension through the generic provider
 * base. It uses the same provider name, area and editor type as the resource provider, and the
 * class adds no members of its own.
 */
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor
{
    [ClientExtensionProvider("AssignmentEditorResourceProvider", "Project", typeof(AssignmentEditorViewModel))]
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "file will be initialized "
                                                                                                             + "using MEF")]
    class AssignmentEditorViewModelFactoryExtensionProvider : ViewModelExtensionProvider<AssignmentEditorViewModelFactoryExtension>
    {
    }
}
