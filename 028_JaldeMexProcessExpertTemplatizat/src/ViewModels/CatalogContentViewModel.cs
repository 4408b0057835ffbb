namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
	using System.Xml.Linq;

	using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

	/// <summary>
	/// Catalog content representation.
	/// </summary>
	public class CatalogContentViewModel : ObservableViewModelBase
	{
		/// <summary>
		/// Gets or sets the new id.
		/// </summary>
		public string Id { get; set; }

		/// <summary>
		/// Gets or sets the name to show.
		/// </summary>
		public string Identifier { get; set; }
		
		/// <summary>
		/// Gets or sets the new version.
		/// </summary>
		public string Version { get; set; }

		/// <summary>
		/// Gets or sets the signature.
		/// </summary>
		public string Signature { get; set; }

		/// <summary>
		/// Convert to a catalog representation.
		/// </summary>
		/// <returns>
		/// the catalog representation.
		/// </returns>
		public XElement ToCatalogElement()
		{
			// Writes only ID, Identifier, Version and Signature; other view model state is not
			// serialized.
			var content = new XElement("Content");
			content.SetAttributeValue("ID", Id);
			content.Add(new XElement("Identifier", Identifier));
			content.Add(new XElement("Version", Version));
			content.Add(new XElement("Signature", Signature));

			return content;
		}
	}
}
