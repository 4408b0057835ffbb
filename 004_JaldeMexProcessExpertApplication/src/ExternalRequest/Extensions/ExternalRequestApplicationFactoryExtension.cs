#region Using Directives

using JaldeMex.ProcessExpert.ApplicationWorkArea.ExternalRequest.Providers;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.ExternalReferences;
using ExternalReferencesViewModel = JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.ExternalReferences.ExternalReferencesViewModel;

#endregion

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.ExternalRequest.Extensions
{
	/// <summary>
	/// This class is the extension for external reference views to process system.
	/// </summary>
	[ClientExtensionProvider("ExternalRequestApplicationFactoryExtension", "Templatization", typeof(ExternalReferencesViewModel))]
	public class ExternalRequestApplicationFactoryExtension : IExtensionProvider
	{
		#region Public Methods
		
		/// <summary>
		/// Gets the extension instance.
		/// </summary>
		/// <returns>
		/// The extension instance.
		/// </returns>
		public IClientExtension GetExtensionInstance()
		{
			// A new provider is returned on each call, each with its own mapping.
			return new ExternalReferenceApplicationProvider();
		}

		#endregion
	}
}
