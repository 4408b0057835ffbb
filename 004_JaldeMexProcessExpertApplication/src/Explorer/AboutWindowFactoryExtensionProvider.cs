#region Using Directives

using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.Controls.MainBar;
using System.Diagnostics.CodeAnalysis;
using ApplicationFrameViewModel = JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.FrameViewModel;

#endregion

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer
{
	/// <summary>
	/// This class exposes the AboutWindowExtension for AboutApplication of Application
	/// </summary>
	[SuppressMessage(
		"Microsoft.Performance",
		"CA1812:AvoidUninstantiatedInternalClasses",
		Justification = "file will be initialized using MEF")]
	[ClientExtensionProvider("ApplicationExplorerAboutWindowProvider", "Application", typeof(ApplicationFrameViewModel))]
	internal class AboutWindowFactoryExtensionProvider : AboutWindowExtensionProvider<AboutWindowFactoryExtension>
	{
	}
}
