using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using System.Diagnostics.CodeAnalysis;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer
{
	#region Using Directives

	#endregion

	/// <summary>
	/// This class exposes the view model extension provider for the application explorer
	/// </summary>
	[SuppressMessage(
		"Microsoft.Performance",
		"CA1812:AvoidUninstantiatedInternalClasses",
		Justification = "file will be initialized using MEF")]
	[ClientExtensionProvider("ApplicationExplorerViewModelProvider", "Application", typeof(FrameViewModel))]
	internal class ViewModelFactoryExtensionProvider : ViewModelExtensionProvider<ViewModelFactoryExtension>
	{
	}
}
