#region Using Directives

using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.ApplicationWorkArea.ExternalRequest.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea;

#endregion

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.ExternalRequest.Providers
{
	/// <summary>
	/// This class is the provider for item view model creators for external reference.
	/// </summary>
	public class ExternalReferenceApplicationProvider : ExternalReferenceCreatorProvider
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ExternalReferenceApplicationProvider" /> class.
		/// </summary>
		public ExternalReferenceApplicationProvider()
		{
			// Maps application instances to their creator so the external references view can
			// build items for them.
			Mapper.Add(typeof(ApplicationInstance), typeof(ExternalReferenceApplicationCreator));
		}

		#endregion
	}
}
